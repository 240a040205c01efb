/*
 * Tracks the account's active achievements by index and sorts them into three lists: in progress,
 * ready for reward, and complete. AddActiveAchieve registers an entry only if the table knows its
 * index, replacing its predecessor in the chain. UpdateActiveAchieve changes the counts, and
 * SetSort rebuilds the lists and refreshes the menu and achievement UI.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementStatusInfo
{
	public int		Index;
	public int		CurCount;
	public int		MaxCount;
	public int		Status;					// 0:ongoing, 1:ongoing_reward , 2:complete
}

public class MyAchievementInfo : Singleton<MyAchievementInfo>
{
	//				index,	AchievementInfo
	SortedDictionary<int, AchievementStatusInfo> m_dicActiveAchievement = new SortedDictionary<int, AchievementStatusInfo>();

	List<int>		m_listNormal = new List<int>();
	List<int>		m_listReward = new List<int>();
	List<int>		m_listComplete = new List<int>();

	/// <summary>
	/// These return the live lists, which the next SetSort clears and refills.
	/// </summary>
	public List<int>		GetNormalList()		{ return m_listNormal; }
	public List<int>		GetRewardList()		{ return m_listReward; }
	public List<int>		GetCompleteList()	{ return m_listComplete; }

	public AchievementStatusInfo GetInfo(int Index)
	{
		AchievementStatusInfo CS = null;
		m_dicActiveAchievement.TryGetValue(Index, out CS);
		return CS;
	}

	public override void Release()
	{
		base.Release();
	}

	public override void Init()
	{
		Release();
		base.Init();
		
		thisGameObject.name = "MyAchievementInfo";		// 이름세팅. 없으면 (clone)이라 붙음
		DontDestroyOnLoad( thisGameObject );
	}


	public bool AddActiveAchieve( int Index, int CurCount, int MaxCount, int Status )
	{
		// Duplicate indexes and indexes missing from the achievement table are rejected with
		// false.
		if( m_dicActiveAchievement.ContainsKey(Index) == true )
			return false;

		DBDefine.AchievementInfo Info = Singleton<TableManager>.Instance.GetAchievementInfo(Index);
		if( Info == null )
			return false;

		AchievementStatusInfo AchieveInfo = new AchievementStatusInfo();
		AchieveInfo.Index	= Index;
		AchieveInfo.CurCount= CurCount;
		AchieveInfo.MaxCount= MaxCount;
		AchieveInfo.Status	= Status;
		
		m_dicActiveAchievement.Add( Index, AchieveInfo );

		// Adding a follow-up achievement drops its predecessor (iPrevIndex), so only the newest
		// entry of a chain stays active.
		if( Info.iPrevIndex != 0 && m_dicActiveAchievement.ContainsKey( Info.iPrevIndex ) )
			m_dicActiveAchievement.Remove( Info.iPrevIndex );
		return true;
	}

	/// <summary>
	/// Without a Status (the reciveachivement push carries none) the stored status is kept.
	/// </summary>
	public void UpdateActiveAchieve( int Index, int CurCount, int MaxCount, int Status = -1 )
	{
		AchievementStatusInfo AchieveInfo = null;
		if( m_dicActiveAchievement.TryGetValue( Index, out AchieveInfo ) == false) 
			return;

		AchieveInfo.CurCount = CurCount;
		AchieveInfo.MaxCount = MaxCount;
		if( Status >= 0 ) AchieveInfo.Status = Status;
	}

	public void SetSort()
	{
		m_listReward.Clear();
		m_listNormal.Clear();
		m_listComplete.Clear();

		foreach( KeyValuePair< int, AchievementStatusInfo > item in m_dicActiveAchievement)
		{
			// Status 0 with CurCount equal to MaxCount goes to the reward list, and other status-0
			// entries go to the normal list. Status 2 is complete, and status 1 or any other value
			// lands in no list.
			if( item.Value.Status == 0 )
			{
				if( item.Value.CurCount == item.Value.MaxCount )
				{
					m_listReward.Add( item.Key );
					// The analytics event is logged on every sort, for each reward-ready entry.
					GoogleAnalyticsController.Instance.EventLog( "Achivement", "Complete", item.Key.ToString(), 1 );
				}
				else
				{
					m_listNormal.Add( item.Key );
				}
			}
			else if( item.Value.Status == 2 )
				m_listComplete.Add( item.Key );
		}

		if(UI.Menu != null) UI.Menu.SetAchievement();
		if( UI.BattlePopup != null && UI.BattlePopup.IsActiveAchieve ) UI.Achievement.SetInfo();
	}
}
