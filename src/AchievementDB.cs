/*
 * Init opens Achievementdb, turns each Achievementinfo row into an AchievementInfo, and closes the
 * database. GetInfo answers lookups after that, and Release empties the map.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Achievements keyed by i_Index. Title and description are string-table ids, turned into text
/// here, so this table must load after the string table (it does on both load paths).
/// </summary>
public class AchievementDB : BaseDB
{
	private SortedDictionary<int, DBDefine.AchievementInfo> m_dicAchievement = new SortedDictionary<int, DBDefine.AchievementInfo>();

	public AchievementDB()
	{
	}

	public override void Release()
	{
		base.Release();
		m_dicAchievement.Clear();
	}

	public override void Init()
	{
		base.Init();
		ReadSqliteDB("Achievementdb");

		// If the database is missing or cannot be read, the map stays empty and every GetInfo
		// returns null.
		if( DB == null ) return;

		SQLiteQuery pQuery = ReadQuery("Achievementinfo");
		if( pQuery == null )
		{
			Debug.LogError("Achievementinfo table is null");
			return;
		}

		while( pQuery.Step() )
		{
			DBDefine.AchievementInfo Info = new DBDefine.AchievementInfo();

			Info.iIndex			= pQuery.GetInteger("i_Index");
			// The result of GetStringInfo is stored as the title. Achieve_Content later passes it
			// to Helper.GetUIString.
			Info.strTitle		= Singleton<TableManager>.Instance.GetStringInfo( pQuery.GetInteger("i_Title") );
			Info.strDesc		= Singleton<TableManager>.Instance.GetStringInfo( pQuery.GetInteger("i_Desc") );
			Info.iMaxCount		= pQuery.GetInteger("i_MaxCount");
			Info.iRewardType	= pQuery.GetInteger("i_RewardType");
			Info.iRewardValue	= pQuery.GetInteger("i_RewardValue");
			Info.iPrevIndex		= pQuery.GetInteger("i_PrevIndex");
			Info.iNextIndex		= pQuery.GetInteger("i_NextIndex");
			Info.IsCountLink	= pQuery.GetBool("b_CountLink");

			// When rows share an i_Index, the first one read is kept and the later ones are
			// dropped without a log.
			if( !m_dicAchievement.ContainsKey( Info.iIndex ) )
			{
				m_dicAchievement.Add( Info.iIndex, Info );
			}
		}
		pQuery.Release();

		DB.Close();
	}

	public DBDefine.AchievementInfo GetInfo( int Index )
	{
		DBDefine.AchievementInfo Info = null;
		// On a miss, TryGetValue leaves Info null, and that null is returned.
		m_dicAchievement.TryGetValue( Index, out Info );

		return Info;
	}
}
