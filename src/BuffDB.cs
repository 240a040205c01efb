/*
 * Init opens Buffdb once and reads two tables over the same connection before closing it. Buffinfo
 * fills the timed buff map and PassiveBuffinfo fills the passive map. Each table reader logs and
 * returns on its own if its query fails, so a missing table does not stop the other from loading.
 * GetInfo looks up one timed buff, and GetPassiveInfo hands back the whole passive map.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Timed buffs (Buffinfo) keyed by i_Index, and the passive buffs (PassiveBuffinfo) keyed by
/// i_Index.
/// </summary>
public class BuffDB : BaseDB
{
	private SortedDictionary<int, DBDefine.BuffInfo> m_dicBuff = new SortedDictionary<int, DBDefine.BuffInfo>();
	private SortedDictionary<int, DBDefine.PassiveBuffInfo> m_dicPassive = new SortedDictionary<int, DBDefine.PassiveBuffInfo>();

	public BuffDB()
	{
	}

	public override void Release()
	{
		base.Release();
		m_dicBuff.Clear();
		m_dicPassive.Clear();
	}

	public override void Init()
	{
		base.Init();
		ReadSqliteDB("Buffdb");

		if( DB == null ) return;

		// Both readers need the open connection, so they must run before DB.Close.
		QueryBuffTable("Buffinfo");
		QueryPassiveTable("PassiveBuffinfo");

		DB.Close();
	}

	void QueryBuffTable( string tableName )
	{
		SQLiteQuery pQuery = ReadQuery( tableName );
		if( pQuery == null )
		{
			// Returning here skips only this table. Init still goes on to the passive table and
			// closes the database.
			Debug.LogError( Helper.GetAppendString( "{0} table is null", tableName ) );
			return;
		}

		while( pQuery.Step() )
		{
			DBDefine.BuffInfo Info = new DBDefine.BuffInfo();

			Info.iIndex			= pQuery.GetInteger("i_Index");
			Info.iTime			= pQuery.GetInteger("i_Time");
			Info.strIconName	= pQuery.GetString("s_IconName");
			Info.bTimeLimit		= pQuery.GetBool("b_TimeLimit");
			Info.iText			= pQuery.GetInteger("i_Text");
			// A kind of 0 leaves that slot unused.
			for( int i = 0; i < 3; ++i )
			{
				// The count of three is fixed, not taken from eType or fValue, so both arrays need
				// at least three entries. The kind is cast with no range check.
				Info.eType[i]	= (DBDefine.e_BuffKind)pQuery.GetInteger( Helper.GetAppendString( "i_BuffKind{0}", i ) );
				Info.fValue[i]	= pQuery.GetFloat( Helper.GetAppendString( "f_BuffValue{0}", i ) );
			}

			// When rows share an index, the first row read wins.
			if( !m_dicBuff.ContainsKey( Info.iIndex ) )
			{
				m_dicBuff.Add( Info.iIndex, Info );
			}
		}
		pQuery.Release();
	}

	void QueryPassiveTable( string tableName )
	{
		SQLiteQuery pQuery = ReadQuery( tableName );
		if( pQuery == null )
		{
			Debug.LogError( Helper.GetAppendString( "{0} table is null", tableName ) );
			return;
		}

		while( pQuery.Step() )
		{
			DBDefine.PassiveBuffInfo Info = new DBDefine.PassiveBuffInfo();

			Info.iIndex					= pQuery.GetInteger("i_Index");
			// The passive kind is cast from the integer column with no range check.
			Info.eType					= (DBDefine.e_PassiveKind)pQuery.GetInteger("i_PassiveKind");
			Info.iTextName				= pQuery.GetInteger("i_TextName");
			Info.iTextStat				= pQuery.GetInteger("i_TextStat");
			Info.strIconName			= pQuery.GetString("s_IconName");
			Info.iMaxLevel				= pQuery.GetInteger("i_MaxLevel");

			// The stat, cost and time groups each read a base value plus increase variables,
			// copied exactly as stored with no range checks.
			Info.fStatBase				= pQuery.GetFloat("f_StatBase");
			Info.fStatIncreaseVar0		= pQuery.GetFloat("f_StatIncreaseVar0");
			Info.fStatIncreaseVar1		= pQuery.GetFloat("f_StatIncreaseVar1");
			Info.fStatIncreaseCondition	= pQuery.GetFloat("f_StatIncreaseCondition");

			Info.fCostBase				= pQuery.GetFloat("f_CostBase");
			Info.fCostIncreaseVar0		= pQuery.GetFloat("f_CostIncreaseVar0");
			Info.fCostIncreaseVar1		= pQuery.GetFloat("f_CostIncreaseVar1");
			Info.fCostIncreaseVar2		= pQuery.GetFloat("f_CostIncreaseVar2");
			Info.fCostIncreaseTrial		= pQuery.GetFloat("f_CostIncreaseTrial");

			Info.fTimeBase				= pQuery.GetFloat("f_TimeBase");
			Info.fTimeIncreaseVar0		= pQuery.GetFloat("f_TimeIncreaseVar0");
			Info.fTimeIncreaseVar1		= pQuery.GetFloat("f_TimeIncreaseVar1");
			Info.fTimeIncreaseVar2		= pQuery.GetFloat("f_TimeIncreaseVar2");
			Info.fTimeIncreaseTrial		= pQuery.GetFloat("f_TimeIncreaseTrial");
			Info.fTimeMax				= pQuery.GetFloat("f_TimeMax");

			// As in the timed table, the first row for an index is kept.
			if( !m_dicPassive.ContainsKey( Info.iIndex ) )
			{
				m_dicPassive.Add( Info.iIndex, Info );
			}
		}
		pQuery.Release();
	}

	public DBDefine.BuffInfo GetInfo( int Index )
	{
		DBDefine.BuffInfo Info = null;
		// On a miss, this returns null.
		m_dicBuff.TryGetValue( Index, out Info );

		return Info;
	}

	public SortedDictionary<int, DBDefine.PassiveBuffInfo> GetPassiveInfo()
	{
		// This returns the live map, not a copy, so a caller that changes it changes the table,
		// and Release clears the same object.
		return m_dicPassive;
	}
}
