/*
 * Init opens CharStatdb and fills two maps from two tables, one after the other, then closes the
 * database after both are read. Basic rows give a base value and an increase value for Str, Dex,
 * Dur and Luc, plus three entries each of rank, exponent and constant bonus variables per stat.
 * StatsVar rows give the variables that turn stats into battle values. GetInfo and GetStatsInfo
 * are separate lookups into the two maps, and each returns null on a miss.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base stats with their bonus curves (CharStatsBasicinfo) and the stat-to-battle-value variables
/// (StatsVarinfo), both keyed by i_Index.
/// </summary>
public class CharStatDB : BaseDB
{
	private SortedDictionary<int, DBDefine.CharStatsBasicInfo> m_dicStatBasic = new SortedDictionary<int, DBDefine.CharStatsBasicInfo>();
	private SortedDictionary<int, DBDefine.StatsVarInfo> m_dicStatsVar = new SortedDictionary<int, DBDefine.StatsVarInfo>();

	public CharStatDB()
	{
	}

	public override void Release()
	{
		base.Release();
		m_dicStatBasic.Clear();
		m_dicStatsVar.Clear();
	}

	public override void Init()
	{
		base.Init();
		ReadSqliteDB("CharStatdb");

		if( DB == null ) return;

		// Both readers use the open connection, so they must run before DB.Close.
		QueryStatBasicTable("CharStatsBasicinfo");
		QueryStatsVarTable("StatsVarinfo");

		DB.Close();
	}

	void QueryStatBasicTable( string tableName )
	{
		SQLiteQuery pQuery = ReadQuery( tableName );
		if( pQuery == null )
		{
			// A failed query skips only this table, and Init still reads StatsVarinfo afterwards.
			Debug.LogError( Helper.GetAppendString( "{0} table is null", tableName ) );
			return;
		}

		while( pQuery.Step() )
		{
			DBDefine.CharStatsBasicInfo Info = new DBDefine.CharStatsBasicInfo();

			Info.iIndex		= pQuery.GetInteger("i_Index");
			// Each stat reads a base value and an increase value as integers.
			Info.iStrBas	= pQuery.GetInteger("i_StrBas");
			Info.iStrInc	= pQuery.GetInteger("i_StrInc");
			Info.iDexBas	= pQuery.GetInteger("i_DexBas");
			Info.iDexInc	= pQuery.GetInteger("i_DexInc");
			Info.iDurBas	= pQuery.GetInteger("i_DurBas");
			Info.iDurInc	= pQuery.GetInteger("i_DurInc");
			Info.iLucBas	= pQuery.GetInteger("i_LucBas");
			Info.iLucInc	= pQuery.GetInteger("i_LucInc");

			// The count of three is fixed, so every bonus array needs at least three entries. Each
			// pass reads twelve columns, such as f_BonusRankVarStr0, which makes 36 float columns
			// per row.
			for( int i = 0; i < 3; ++i )
			{
				Info.fBonusRankVarStr[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusRankVarStr{0}", i ) );
				Info.fBonusExpoVarStr[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusExpoVarStr{0}", i ) );
				Info.fBonusConsVarStr[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusConsVarStr{0}", i ) );
				Info.fBonusRankVarDex[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusRankVarDex{0}", i ) );
				Info.fBonusExpoVarDex[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusExpoVarDex{0}", i ) );
				Info.fBonusConsVarDex[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusConsVarDex{0}", i ) );
				Info.fBonusRankVarDur[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusRankVarDur{0}", i ) );
				Info.fBonusExpoVarDur[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusExpoVarDur{0}", i ) );
				Info.fBonusConsVarDur[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusConsVarDur{0}", i ) );
				Info.fBonusRankVarLuc[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusRankVarLuc{0}", i ) );
				Info.fBonusExpoVarLuc[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusExpoVarLuc{0}", i ) );
				Info.fBonusConsVarLuc[i] = pQuery.GetFloat( Helper.GetAppendString( "f_BonusConsVarLuc{0}", i ) );
			}

			// When rows share an index, the first row read is kept and later ones are dropped
			// without a log.
			if( !m_dicStatBasic.ContainsKey( Info.iIndex ) )
			{
				m_dicStatBasic.Add( Info.iIndex, Info );
			}
		}
		pQuery.Release();
	}

	void QueryStatsVarTable( string tableName )
	{
		SQLiteQuery pQuery = ReadQuery( tableName );
		if( pQuery == null )
		{
			Debug.LogError( Helper.GetAppendString( "{0} table is null", tableName ) );
			return;
		}

		while( pQuery.Step() )
		{
			DBDefine.StatsVarInfo Info = new DBDefine.StatsVarInfo();

			Info.iIndex				= pQuery.GetInteger("i_Index");
			// Every column here is read as a float except i_Hpvar1, which is read as an integer.
			Info.fAtkvar			= pQuery.GetFloat("f_Atkvar");
			Info.fDefvar			= pQuery.GetFloat("f_Defvar");
			Info.fAtkUpvar			= pQuery.GetFloat("f_AtkUpvar");
			Info.fDefUpvar			= pQuery.GetFloat("f_DefUpvar");
			Info.fAtkDownvar		= pQuery.GetFloat("f_AtkDownvar");
			Info.fDefDownvar		= pQuery.GetFloat("f_DefDownvar");
			Info.iHpvar1			= pQuery.GetInteger("i_Hpvar1");
			Info.fHpvar2			= pQuery.GetFloat("f_Hpvar2");
			Info.fEvaupvar			= pQuery.GetFloat("f_Evaupvar");
			Info.fEvadnvar			= pQuery.GetFloat("f_Evadnvar");
			Info.fSpdatkvar			= pQuery.GetFloat("f_Spdatkvar");
			Info.fSpdwalkvar		= pQuery.GetFloat("f_Spdwalkvar");
			Info.fSpdrunvar			= pQuery.GetFloat("f_Spdrunvar");
			Info.fCtavar			= pQuery.GetFloat("f_Ctavar");
			Info.fCrivar			= pQuery.GetFloat("f_Crivar");
			Info.fDcrivar			= pQuery.GetFloat("f_Dcrivar");
			// The five stun resistance values are read as floats, with no check that Min is below
			// Max.
			Info.fStunResistBase	= pQuery.GetFloat("f_StunResistBase");
			Info.fStunResist0		= pQuery.GetFloat("f_StunResist0");
			Info.fStunResist1		= pQuery.GetFloat("f_StunResist1");
			Info.fStunResistMin		= pQuery.GetFloat("f_StunResistMin");
			Info.fStunResistMax		= pQuery.GetFloat("f_StunResistMax");

			// Here too, the first row for each index wins.
			if( !m_dicStatsVar.ContainsKey( Info.iIndex ) )
			{
				m_dicStatsVar.Add( Info.iIndex, Info );
			}
		}
		pQuery.Release();
	}

	/// <summary>
	/// Returns null for an unknown index; the caller then falls back to row 1.
	/// </summary>
	public DBDefine.CharStatsBasicInfo GetInfo( int Index )
	{
		DBDefine.CharStatsBasicInfo Info = null;
		m_dicStatBasic.TryGetValue( Index, out Info );

		return Info;
	}

	public DBDefine.StatsVarInfo GetStatsInfo( int Index )
	{
		DBDefine.StatsVarInfo Info = null;
		// A miss returns null, and this method does no fallback of its own.
		m_dicStatsVar.TryGetValue( Index, out Info );

		return Info;
	}
}
