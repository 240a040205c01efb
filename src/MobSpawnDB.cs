/*
 * Loads monster spawn rules per index from the "MonsterSpawninfo" table of the "MonsterSpawndb"
 * database. The rules cover spawn levels and cycle intervals for scene bosses, bosses and middle
 * bosses, level offsets, monster variation and gold rewards. Init reads every row into a
 * dictionary sorted by index and closes the connection. GetInfo returns the row for an index or
 * null, without logging.
 */
using System.Collections.Generic;
using UnityEngine;


public class MobSpawnDB : BaseDB
{
	/// <summary>
	/// Keyed by i_Index. FindInfo guards insertion, so the first row for an index stays and later
	/// duplicates are dropped instead of making SortedDictionary.Add throw.
	/// </summary>
	private SortedDictionary<int,DBDefine.MobSpwanInfo> m_dicMobSpawnd = new SortedDictionary<int, DBDefine.MobSpwanInfo>();

	public MobSpawnDB()
    {

	}

	public override void Release()
    {
		base.Release ();
		m_dicMobSpawnd.Clear();
	}

	public override void Init()
    {
		base.Init();
		ReadSqliteDB("MonsterSpawndb");

        if( DB == null ) return;
		
		SQLiteQuery pQuery = ReadQuery("MonsterSpawninfo");
        if (pQuery == null)
        {
            Debug.LogError("MonsterSpawninfo table is null");
            return;
        }

        while (pQuery.Step())
        {
			// Column and field names do not always match: i_CycleIntervalScene fills
			// iCycleSceneCount, i_LvMonster fills iMonsterDefalutLevel, and i_LvSceneBoss fills
			// iAddLevelSceneBoss.
			DBDefine.MobSpwanInfo Info = new DBDefine.MobSpwanInfo();

			Info.iIndex					= pQuery.GetInteger("i_Index");
            Info.iSceneBossSpawnLevel   = pQuery.GetInteger("i_SceneBossSpawnLv");
			Info.iBossSpawnLevel        = pQuery.GetInteger("i_BossSpawnLv");
			Info.iMiddleBosSwpawnLevel  = pQuery.GetInteger("i_MidBossSpawnLv");
            Info.iCycleSceneCount       = pQuery.GetInteger("i_CycleIntervalScene");
            Info.iCycleBossCount        = pQuery.GetInteger("i_CycleIntervalBoss");
            Info.iCycleMiddleBossCount  = pQuery.GetInteger("i_CycleIntervalMidBoss");
			Info.iMosterVariation		= pQuery.GetInteger("i_MonsterVariation");
            Info.iStageInterval         = pQuery.GetInteger("i_StageInterval");
			Info.iMonsterDefalutLevel   = pQuery.GetInteger("i_LvMonster");
			Info.iAddLevelMonster       = pQuery.GetInteger("i_AddLvMonster");
			Info.iAddLevelSceneBoss     = pQuery.GetInteger("i_LvSceneBoss");
			Info.iAddLevelBoss          = pQuery.GetInteger("i_LvBoss");
			Info.iAddLevelMiddleBoss    = pQuery.GetInteger("i_LvMidBoss");
            Info.iRewardGoldSceneBoss   = pQuery.GetInteger("i_RewardGoldSceneBoss");
			Info.iRewardGoldBoss        = pQuery.GetInteger("i_RewardGoldBoss");
			Info.iRewardGoldMiddleBoss  = pQuery.GetInteger("i_RewardGoldMidBoss");

			AddInfo( Info );
		}
		pQuery.Release();

		DB.Close();
	}

	bool FindInfo( int Index )
	{
		return m_dicMobSpawnd.ContainsKey( Index );
	}

	/// <summary>
	/// The false result for a duplicate index is not checked by Init.
	/// </summary>
	bool AddInfo( DBDefine.MobSpwanInfo Info )
	{
		if( FindInfo( Info.iIndex ) ) return false;
		
		m_dicMobSpawnd.Add( Info.iIndex, Info );

		return true;
	}

	public DBDefine.MobSpwanInfo GetInfo(int Index)
	{
		DBDefine.MobSpwanInfo pInfo = null;
		m_dicMobSpawnd.TryGetValue(Index, out pInfo );

		return pInfo;
	}

}
