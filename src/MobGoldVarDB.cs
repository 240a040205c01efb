/*
 * Loads monster gold ranges and reward multipliers from the "mobgoldvardb" database into a
 * dictionary sorted by index. Init reads every row and closes the connection. GetInfo returns the
 * entry for an index or null, without logging. Duplicate indexes keep the first row read.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobGoldVarDB : BaseDB
{
	private SortedDictionary<int,DBDefine.MobGoldVarInfo> m_dicMobGold = new SortedDictionary<int, DBDefine.MobGoldVarInfo>();

	public MobGoldVarDB()
    {

	}

	public override void Release()
    {
		base.Release ();
		m_dicMobGold.Clear();
    }

	public override void Init()
    {
		base.Init();
		ReadSqliteDB("mobgoldvardb");

        if( DB == null ) return;

		SQLiteQuery pQuery = ReadQuery("mobglodinfo");
        if (pQuery == null)
        {
            Debug.LogError("mobgoldinfo table is null.");
            return;
        }

        while (pQuery.Step())
        {
			DBDefine.MobGoldVarInfo Info = new DBDefine.MobGoldVarInfo();

			// Unlike the other tables, this table's column names are lowercase, for example
			// i_index and i_mobgoldmin.
			Info.iIndex = pQuery.GetInteger("i_index");
			Info.iMobGoldMin = pQuery.GetInteger("i_mobgoldmin");
			Info.iMobGoldMax = pQuery.GetInteger("i_mobgoldmax");

			// Four gold reward factors and two powder reward factors are stored as separate
			// suffixed fields rather than arrays.
			Info.fRewardGoldValue0 = pQuery.GetFloat("f_RewardGoldVar0");
			Info.fRewardGoldValue1 = pQuery.GetFloat("f_RewardGoldVar1");
			Info.fRewardGoldValue2 = pQuery.GetFloat("f_RewardGoldVar2");
			Info.fRewardGoldValue3 = pQuery.GetFloat("f_RewardGoldVar3");

			Info.fRewardPowderValue0 = pQuery.GetFloat("f_RewardPowderVar0");
			Info.fRewardPowderValue1 = pQuery.GetFloat("f_RewardPowderVar1");			

			AddInfo( Info );
		}
		pQuery.Release();

		DB.Close();
	}

	/// <summary>
	/// Returns false and leaves the stored entry alone when the index already exists.
	/// </summary>
	bool AddInfo( DBDefine.MobGoldVarInfo Info )
	{
		if( m_dicMobGold.ContainsKey( Info.iIndex ) ) return false;

		m_dicMobGold.Add( Info.iIndex, Info );

		return true;
	}

	public DBDefine.MobGoldVarInfo GetInfo(int Index)
	{
		DBDefine.MobGoldVarInfo pInfo  = null;
		m_dicMobGold.TryGetValue(Index, out pInfo );

		return pInfo;
	}
}
