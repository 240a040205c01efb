/*
 * Init reads each Actioninfo row of Actiondb into an ActionInfo, with one ActionUnitInfo per slot
 * taken from columns numbered by slot. AddInfo keeps the first row for each index, and GetInfo
 * returns null for an unknown index.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Actions of up to three move units each, keyed by i_Index. Every unit is allocated; a unit with
/// move index 0 ends the action.
/// </summary>
public class ActionDB : BaseDB
{
	private SortedDictionary<int, DBDefine.ActionInfo> m_dicAction = new SortedDictionary<int, DBDefine.ActionInfo>();

	public ActionDB()
	{
	}

	public override void Release()
	{
		base.Release();
		m_dicAction.Clear();
	}

	public override void Init()
	{
		base.Init();
		ReadSqliteDB("Actiondb");

		if( DB == null ) return;

		SQLiteQuery pQuery = ReadQuery("Actioninfo");
		if( pQuery == null )
		{
			Debug.LogError("Actioninfo table is null");
			return;
		}

		while( pQuery.Step() )
		{
			DBDefine.ActionInfo Info = new DBDefine.ActionInfo();

			Info.iIndex			= pQuery.GetInteger("i_Index");
			Info.strIconName	= pQuery.GetString("s_IconName");

			// The loop is bounded by the array length, so the table must have i_MoveIndex0 and the
			// other numbered columns for every slot the array holds.
			for( int k = 0; k < Info.ActionUnit.Length; ++k )
			{
				DBDefine.ActionUnitInfo Unit = new DBDefine.ActionUnitInfo();
				Unit.iMoveIndex			= pQuery.GetInteger( Helper.GetAppendString( "i_MoveIndex{0}", k ) );
				// The integer is cast to e_MovePowerType with no range check.
				Unit.ePowerType			= (DBDefine.e_MovePowerType)pQuery.GetInteger( Helper.GetAppendString( "i_PowerType{0}", k ) );
				Unit.iAttackValue		= pQuery.GetInteger( Helper.GetAppendString( "i_AttackValue{0}", k ) );
				Unit.fAnimSpeed			= pQuery.GetFloat( Helper.GetAppendString( "f_AnimSpeed{0}", k ) );
				// The table gives frames at 30 per second.
				Unit.fAniEndFrameTime	= pQuery.GetInteger( Helper.GetAppendString( "i_AniEndFrame{0}", k ) ) / 30.0f;

				Info.ActionUnit[k] = Unit;
			}

			AddInfo( Info );
		}
		pQuery.Release();

		DB.Close();
	}

	bool AddInfo( DBDefine.ActionInfo Info )
	{
		// A duplicate index returns false, and Init ignores that result.
		if( m_dicAction.ContainsKey( Info.iIndex ) ) return false;

		m_dicAction.Add( Info.iIndex, Info );

		return true;
	}

	public DBDefine.ActionInfo GetInfo( int Index )
	{
		DBDefine.ActionInfo Info = null;
		m_dicAction.TryGetValue( Index, out Info );

		return Info;
	}
}
