/*
 * Keeps the player's PvP state across scenes: rank lists per league, a capped history of recent
 * matches, and the current league, ranking, character slot, score, reward, target, result and
 * season values, each set through a plain setter. AddRankList grows the rank lists and creates a
 * league's list on its first entry. Only RankingListClear empties them. GetRankIconName reads a
 * league's tier icon from TableManager.
 */
using UnityEngine;
using System.Collections.Generic;
using PvpDefine;

public class MyPvpInfo : Singleton<MyPvpInfo>
{
    /// <summary>
    /// Each list keeps insertion order; AddRankList neither sorts nor removes duplicates.
    /// </summary>
    public Dictionary<e_LeagueType, List<PvpRankInfo> > m_dicPvpRankList = new Dictionary<e_LeagueType, List<PvpRankInfo> >();
    public List<PvpHistory> m_listHistory = new List<PvpHistory>();


    public e_LeagueType ProgressLeague { get; private set; }
    public void SetProgressLeague(e_LeagueType Type) { ProgressLeague = Type; }

    public int CurrentRanking { get; private set; }
    public void SetCurrentRanking(int Rank) { CurrentRanking = Rank; }

    public int CurrentCharSlot { get; private set; }
    public void SetCurrentCharSlot(int Slot) { CurrentCharSlot = Slot; }

    public int CurrentPvpScore { get; private set; }
    public void SetCurrentPvpScore(int Score) { CurrentPvpScore = Score; }

    public int CurrentPvpReward { get; private set; }
    public void SetCurrentPvpReward(int Reward) { CurrentPvpReward = Reward; }

    public PvpTargetInfo PvpTargetInfo { get; private set; }
    public void SetPvpTargetInfo(PvpTargetInfo Info) { PvpTargetInfo = Info; }

    public PvpResult PvpResultInfo { get; private set; }
    public void SetPvpResult(PvpResult Result) { PvpResultInfo = Result; }

    public bool IsSeason { get; private set; }
    public void SetIsSeason(bool IsProgress) { IsSeason = IsProgress; }

    public string SeasonEndTime { get; private set; }
    public void SetSeasonEndTime(string Time) { SeasonEndTime = Time; }

    /// <summary>
    /// Clears neither the rank lists nor the history.
    /// </summary>
    public override void Release()
    {
        base.Release();
    }

    public void RankingListClear()
    {
        m_dicPvpRankList.Clear();
    }

    public override void Init()
    {
        base.Init();

        this.thisGameObject.name = "MyPvpInfo";
        DontDestroyOnLoad(this.thisGameObject);
    }

    public string GetRankIconName(e_LeagueType Type)
    {
        DBDefine.PvpTierInfo Info = Singleton<TableManager>.Instance.GetPvpTierInfo(Type);
        if (Info != null)
        {
            return Info.strIconName;
        }
        // Empty string when the table has no tier row for the league.
        return string.Empty;
    }

    public bool IsFindRankList(e_LeagueType Type)
    {
        return m_dicPvpRankList.ContainsKey(Type);
    }

    public List<PvpRankInfo> GetRankList(e_LeagueType Type)
    {
        List<PvpRankInfo> Info = null;
        m_dicPvpRankList.TryGetValue(Type, out Info);
        // Null when the league has no list yet; IsFindRankList checks this first.
        return Info;
    }

    public void AddRankList(e_LeagueType Type, PvpRankInfo Info)
    {
        // GetRankList returns the list held in the dictionary, so appending to it updates the
        // stored entry.
        List<PvpRankInfo> listInfo = GetRankList(Type);
        if (listInfo != null)
        {
            listInfo.Add(Info);
        }
        else
        {
            listInfo = new List<PvpRankInfo>();
            listInfo.Add(Info);
            m_dicPvpRankList.Add(Type, listInfo);
        }
    }

    public void AddHistory(PvpDefine.PvpHistory Info)
    {
        // Keeps at most 15 entries: with 15 held, the oldest at index 0 is dropped before the new
        // one is added, so the count stays 15.
        if(m_listHistory.Count >= 15)
        {
            m_listHistory.RemoveAt(0);
        }

        m_listHistory.Add(Info);
    }

    public List<PvpDefine.PvpHistory> GetHistory()
    {
        // Returns the live list, so changes made by the caller alter the stored history.
        return m_listHistory;
    }

    public int GetHistoryCount()
    {
        return m_listHistory.Count;
    }
}
