/*
 * Init reads each CharacterExpinfo row of CharacterExpdb into a CharacterExpInfo and closes the
 * database. AddInfo keeps the first row for each index, and GetInfo returns that row or null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Coefficients of the level-up experience curve, keyed by i_Index.
/// </summary>
public class CharacterExpDB : BaseDB
{
	private SortedDictionary<int, DBDefine.CharacterExpInfo> m_dicExp = new SortedDictionary<int, DBDefine.CharacterExpInfo>();

	public CharacterExpDB()
	{
	}

	public override void Release()
	{
		base.Release();
		m_dicExp.Clear();
	}

	public override void Init()
	{
		base.Init();
		ReadSqliteDB("CharacterExpdb");

		if( DB == null ) return;

		SQLiteQuery pQuery = ReadQuery("CharacterExpinfo");
		if( pQuery == null )
		{
			Debug.LogError("CharacterExpinfo table is null");
			return;
		}

		while( pQuery.Step() )
		{
			DBDefine.CharacterExpInfo Info = new DBDefine.CharacterExpInfo();

			Info.iIndex				= pQuery.GetInteger("i_Index");
			// Every coefficient is read as an integer except f_Mobexpvar, which is a float.
			Info.iCharexptrial		= pQuery.GetInteger("i_Charexptrial");
			Info.iCharexpvar1		= pQuery.GetInteger("i_Charexpvar1");
			Info.iCharexpvar2		= pQuery.GetInteger("i_Charexpvar2");
			Info.iCharexpvar3		= pQuery.GetInteger("i_Charexpvar3");
			Info.iCharexpvar4		= pQuery.GetInteger("i_Charexpvar4");
			Info.iCharexpcondition	= pQuery.GetInteger("i_Charexpcondition");
			Info.iCharexpvar5		= pQuery.GetInteger("i_Charexpvar5");
			Info.iCharexpvar6		= pQuery.GetInteger("i_Charexpvar6");
			Info.fMobexpvar			= pQuery.GetFloat("f_Mobexpvar");

			AddInfo( Info );
		}
		pQuery.Release();

		DB.Close();
	}

	bool AddInfo( DBDefine.CharacterExpInfo Info )
	{
		// A duplicate index returns false, and Init ignores that result, so the first row read
		// wins.
		if( m_dicExp.ContainsKey( Info.iIndex ) ) return false;

		m_dicExp.Add( Info.iIndex, Info );

		return true;
	}

	public DBDefine.CharacterExpInfo GetInfo( int Index )
	{
		DBDefine.CharacterExpInfo Info = null;
		// On a miss, TryGetValue leaves Info null, and null is returned.
		m_dicExp.TryGetValue( Index, out Info );

		return Info;
	}
}
