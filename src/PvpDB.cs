/*
 * Loads PvP settings from the "Pvpdb" database. One row from "Pvpinfo" fills DBInfo with search
 * costs, combo, guard and critical rate limits, a counter rate and a battle time limit. Rows from
 * "Tierinfo" become league tiers keyed by the last digit of their index. Both tables are read on
 * one connection, which is closed after the second. GetTierInfo maps a league type to its tier
 * through that digit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PvpDB : BaseDB
{
	/// <summary>
	/// Set only by Init, and only when Pvpinfo yields a row.
	/// </summary>
	public DBDefine.PvpInfo DBInfo
    {
        get;
        private set;
    }

    private SortedDictionary<int, DBDefine.PvpTierInfo> m_dicPvpRankInfo = new SortedDictionary<int, DBDefine.PvpTierInfo>();
	
	public PvpDB()
	{

	}

	public override void Release()
    {
		base.Release();
	}

	public override void Init()
    {
		base.Init();
		ReadSqliteDB("Pvpdb");

        if( DB == null ) return;
		
		SQLiteQuery pQuery = ReadQuery("Pvpinfo");

        if( pQuery == null )
        {
            Debug.LogError( "Pvpinfo table is null" );
            return;
        }

        // Only the first row is used: the break after filling DBInfo ends the loop.
        while (pQuery.Step())
        {
			DBInfo = new DBDefine.PvpInfo();

			DBInfo.iSearchGoldBase			= pQuery.GetInteger("i_SearchingGoldBase");
			// Seven search-cost slots run from beginner to grand master, so iSearchType needs
			// seven elements.
			DBInfo.iSearchType[0]			= pQuery.GetInteger("i_SearchingGoldBeginner");
			DBInfo.iSearchType[1]			= pQuery.GetInteger("i_SearchingGoldApprentice");
			DBInfo.iSearchType[2]			= pQuery.GetInteger("i_SearchingGoldVeteran");
            DBInfo.iSearchType[3]			= pQuery.GetInteger("i_SearchingGoldChief");
			DBInfo.iSearchType[4]			= pQuery.GetInteger("i_SearchingGoldExpert");
			DBInfo.iSearchType[5]			= pQuery.GetInteger("i_SearchingGoldMaster");
			DBInfo.iSearchType[6]			= pQuery.GetInteger("i_SearchingGoldGrandMaster");

			// Reads i_ComboRateLimit0 to i_ComboRateLimit4 into five slots.
			for( int i = 0; i < 5 ; ++i )
			{
				string s = Helper.GetAppendString("i_ComboRateLimit{0}", i.ToString() );
				DBInfo.iComboRate[i]			= pQuery.GetInteger(s);
			}
            // Percent integers become fractions, so 25 becomes 0.25. The counter rate and battle
            // time below stay integers.
            DBInfo.fUpperGuardRate			= pQuery.GetInteger("i_UpperGuardRateLimit") / 100.0f;
            DBInfo.fLowGuardRate            = pQuery.GetInteger("i_LowGuardRateLimit") / 100.0f;
            DBInfo.fCriRate					= pQuery.GetInteger("i_CriRateLimit") / 100.0f;
            DBInfo.fDoubleCriRate			= pQuery.GetInteger("i_DCriRateLimit") / 100.0f;

			DBInfo.iCounterRate				= pQuery.GetInteger("i_CounterRateLimit");
			DBInfo.iBattleTime				= pQuery.GetInteger("i_BattleTimeLimit");

			break;
		}
		pQuery.Release();

        pQuery = ReadQuery("Tierinfo");

        if( pQuery == null )
        {
            Debug.LogError("Tierinfo table is null");
            return;
        }

        while (pQuery.Step())
        {
            int index = pQuery.GetInteger("i_Index");
            
            // Only the last decimal digit is kept, so indexes 12 and 32 both become 2. The first
            // row for each digit wins and later ones are skipped, which leaves at most ten tiers.
            index = index % 10;

            if( m_dicPvpRankInfo.ContainsKey(index) ) continue;

            DBDefine.PvpTierInfo info	= new DBDefine.PvpTierInfo();

            info.iIndex                 = index;
			info.strIconName            = pQuery.GetString("s_TierIcon");
			info.strStringIndex 		= pQuery.GetString( "s_TierName" );
			info.iRangeMin				= pQuery.GetInteger("i_TierRangeMin");
			info.iRangeMax				= pQuery.GetInteger("i_TierRangeMax");

            m_dicPvpRankInfo.Add( index, info );
        }
		pQuery.Release();

		DB.Close();
	}

    /// <summary>
    /// The league enum's integer value is used as the key, so it must equal the tier index modulo
    /// 10; the method returns null for a missing tier.
    /// </summary>
    public DBDefine.PvpTierInfo GetTierInfo(PvpDefine.e_LeagueType Type)
    {
        DBDefine.PvpTierInfo pInfo  = null;
        m_dicPvpRankInfo.TryGetValue((int)Type, out pInfo);

        return pInfo;
    }
}
