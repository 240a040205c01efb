/*
 * Awake caches the header labels, the grid and a hidden row template, and UpdateRankInfo fills the
 * header from the tier table and MyPvpInfo, then rebuilds the grid with one cloned row per ranker
 * of the given league.
 */
using UnityEngine;
using System.Collections.Generic;
using PvpDefine;

/// <summary>
/// Ranking tab of Panel_PvpRank: the league's tier icon and name, the user's own rank and score,
/// and one row per ranker from the last pvpranking reply.
/// </summary>
public class PvpRank_Ranking : MonoBehaviour
{
	UISprite m_LeagueIcon;
	UILabel m_LeagueName;
	UILabel m_MyRank;
	UILabel m_MyScore;
	UIGrid m_Grid;
	Transform m_RowTemplate;

	void Awake()
	{
		m_LeagueIcon	= Helper.GetFindChildComponent<UISprite>(transform, "Sprite_League");
		m_LeagueName	= Helper.GetFindChildComponent<UILabel>(transform, "Label_League");
		m_MyRank		= Helper.GetFindChildComponent<UILabel>(transform, "Label_MyRank");
		m_MyScore		= Helper.GetFindChildComponent<UILabel>(transform, "Label_MyScore");

		Transform tfScroll = Helper.FindChild(transform, "ScrollView");
		m_Grid = Helper.GetFindChildComponent<UIGrid>(tfScroll, "UIGrid");
		// The Info child is a hidden template that is cloned once per ranker.
		m_RowTemplate = Helper.FindChild(tfScroll, "Info");
		m_RowTemplate.gameObject.SetActive(false);
	}

	public void UpdateRankInfo(e_LeagueType LeagueType)
	{
		DBDefine.PvpTierInfo TierInfo = Singleton<TableManager>.Instance.GetPvpTierInfo(LeagueType);
		m_LeagueIcon.spriteName = Singleton<MyPvpInfo>.Instance.GetRankIconName(LeagueType);
		// If the tier table has no entry for this league, the enum name is shown instead.
		m_LeagueName.text = (TierInfo != null) ? Helper.GetUIString(TierInfo.strStringIndex) : LeagueType.ToString();

		m_MyRank.text = Singleton<MyPvpInfo>.Instance.CurrentRanking.ToString("#,##0");
		m_MyScore.text = Helper.GetAppendString("{0}  {1}", Helper.GetUIString("Pvp_Score"), Singleton<MyPvpInfo>.Instance.CurrentPvpScore.ToString("#,##0"));

		// DestroyImmediate removes the old rows at once, so the reposition below lays out only the
		// new ones.
		ClearRows();

		List<PvpRankInfo> listRank = Singleton<MyPvpInfo>.Instance.GetRankList(LeagueType);
		// A null list from GetRankList leaves the grid empty after clearing.
		if(listRank != null)
		{
			for(int i = 0; i < listRank.Count; ++i)
			{
				GameObject Row = GameObject.Instantiate(m_RowTemplate.gameObject) as GameObject;
				if(Row == null)
					continue;

				Row.SetActive(true);
				Row.transform.parent = m_Grid.transform;
				// Setting the parent keeps the clone's world scale and so changes its local scale,
				// which is reset to one here.
				Row.transform.localScale = Vector3.one;

				Helper.GetFindChildComponent<UILabel>(Row.transform, "Label_Ranking").text = listRank[i].Ranking.ToString("#,##0");
				Helper.GetFindChildComponent<UILabel>(Row.transform, "Label_Nick").text = listRank[i].Nickname;
				Helper.GetFindChildComponent<UILabel>(Row.transform, "Label_Score").text = listRank[i].Score.ToString("#,##0");
			}
		}

		// UIGrid lays out the new rows on its next update.
		m_Grid.repositionNow = true;
	}

	void ClearRows()
	{
		foreach(Transform t in m_Grid.GetChildList())
			GameObject.DestroyImmediate(t.gameObject);
	}
}
