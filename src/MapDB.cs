/*
 * Loads map definitions from the "Mapinfo" table of the "Mapdb" database into a dictionary sorted
 * by map index. It then builds running totals of each map's iMaxStageLevel, which let an
 * ever-growing stage number be turned into a map. Init reads the rows, closes the database and
 * only then builds the totals, so the stage helpers depend on a completed Init with at least one
 * map. Stage numbers wrap around the grand total, so play cycles back to the first map after the
 * last.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapDB : BaseDB
{
	/// <summary>
	/// Prefix sums of iMaxStageLevel in ascending map-index order: element k is the number of
	/// stages through the (k+1)-th map. It is null until SetTotalStageLevel runs.
	/// </summary>
	private int[] m_TotalStageLevel;
	private SortedDictionary<int, DBDefine.MapInfo> m_dicMap = new SortedDictionary<int, DBDefine.MapInfo>();

	public MapDB()
    {

	}

	public override void Release()
    {
		base.Release ();
		m_dicMap.Clear();
    }

	public override void Init()
    {
		base.Init();
		ReadSqliteDB("Mapdb");

        if( DB == null ) return;

		SQLiteQuery query = ReadQuery("Mapinfo");

        if( query == null )
        {
            Debug.LogError( "Mapinfo table is null" );
            return;
        }

        while( query.Step() )
        {
			DBDefine.MapInfo Info = new DBDefine.MapInfo();

			Info.iIndex                   = query.GetInteger("i_Index");
			Info.strSceneName			  = query.GetString("s_MapName");
            Info.strMapTitleName          = query.GetString("s_MapTitle");
            // Reads i_StageGroupMax0 to i_StageGroupMax3, so iStageGroupMaxMapId needs at least
            // four elements.
            for (int i = 0; i < 4; ++i)
            {
                string key = Helper.GetAppendString("i_StageGroupMax{0}", i.ToString());
                Info.iStageGroupMaxMapId[i]   = query.GetInteger(key);
            }
            Info.iMoveChance              = query.GetInteger("i_MoveChance");
			Info.iMobSpawnIndex           = query.GetInteger("i_SpawnIndex");
            Info.iMaxStageLevel           = query.GetInteger("i_MaxStageLevel");
			Info.strBGMSlow               = query.GetString("s_BgmNameSlow");
            Info.strBGMFast               = query.GetString("s_BgmNameFast");

			AddInfo( Info );
		}
		query.Release();

		DB.Close();

		// Must run after the loop, because the array is sized from the final dictionary count.
		SetTotalStageLevel();
	}

    /// <summary>
    /// SortedDictionary.Values yields maps in key order, so the sums follow map index. For example,
    /// maps with 10, 20 and 30 stages give {10, 30, 60}.
    /// </summary>
    void SetTotalStageLevel()
    {
        m_TotalStageLevel = new int[m_dicMap.Count];

        int i = 0;
        int total = 0;
        foreach(DBDefine.MapInfo info in m_dicMap.Values)
        {
            total += info.iMaxStageLevel;
            m_TotalStageLevel[i] = total;
            ++i;
        }
    }

	bool FindInfo( int Index )
	{
		return m_dicMap.ContainsKey( Index );
	}

	bool AddInfo( DBDefine.MapInfo Info )
	{
		if( FindInfo( Info.iIndex ) ) return false;

		m_dicMap.Add( Info.iIndex, Info );

		return true;
	}

	public DBDefine.MapInfo GetInfo( int Index )
	{
		DBDefine.MapInfo pInfo = null;
		m_dicMap.TryGetValue(Index, out pInfo );
		
		return pInfo;
	}

    public DBDefine.MapInfo GetInfoByStageLevel( int CurrentStageLevel )
    {
        // Wraps the 1-based stage into the range 1..total. With totals {10, 30, 60}, stage 75
        // becomes 74 % 60 + 1 = 15; subtracting 10 leaves 5 and subtracting 20 leaves -15, so the
        // second map is returned. Stage 60 stays 60 and lands on the third map.
        int currentStageLevel = (CurrentStageLevel - 1) % m_TotalStageLevel[m_dicMap.Count - 1];
        currentStageLevel++;

        foreach( DBDefine.MapInfo info in m_dicMap.Values )
        {
            currentStageLevel -= info.iMaxStageLevel;
            if( currentStageLevel <= 0 )
            {
                return info;
            }
        }

        return null;
    }

    public bool IsSceneBossStage( int CurrentStageLevel )
    {
        int mapID = m_dicMap.Count - 1;
        // A multiple of the grand total is the final stage of a full cycle. Otherwise, the loop
        // checks whether the wrapped stage equals an earlier running total, since a quotient of 1
        // with remainder 0 means equality. With {10, 30, 60}: stage 70 wraps to 10, which matches
        // the first total and returns true; stage 20 matches none and returns false.
        int currentStageLevel = CurrentStageLevel % m_TotalStageLevel[mapID];
        if( currentStageLevel == 0 )
        {
            return true;
        }
        while( mapID > 0 )
        {
            mapID--;
            int currentMapStageLevel = currentStageLevel / m_TotalStageLevel[mapID];

            if( currentMapStageLevel == 1 && currentStageLevel % m_TotalStageLevel[mapID] == 0 )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the grand total of stages across all maps, or 0 before the totals exist or when no
    /// map was loaded.
    /// </summary>
    public int GetMaxStageLevel()
    {
        if( m_TotalStageLevel == null || m_TotalStageLevel.Length == 0 )
            return 0;

        return m_TotalStageLevel[m_TotalStageLevel.Length - 1];
    }
}
