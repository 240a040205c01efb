using UnityEngine;
using System.Collections.Generic;
using PvpDefine;

/// <summary>
/// History tab of Panel_PvpRank: one row per recent duel from MyPvpInfo, newest first, with the
/// opponent, the result, the points won or lost and the gold and powder taken.
/// </summary>
public class PvpRank_History : MonoBehaviour
{
	UIGrid m_Grid;
	Transform m_RowTemplate;
	UILabel m_Empty;

	void Awake()
	{
		Transform tfScroll = Helper.FindChild(transform, "ScrollView");
		m_Grid = Helper.GetFindChildComponent<UIGrid>(tfScroll, "UIGrid");
		// The Info child is a hidden template that is cloned once per duel.
		m_RowTemplate = Helper.FindChild(tfScroll, "Info");
		m_RowTemplate.gameObject.SetActive(false);

		m_Empty = Helper.GetFindChildComponent<UILabel>(transform, "Label_Empty");
		m_Empty.text = Helper.GetUIString("Pvp_NotSearchInfo");
	}

	public void UpdateHistory()
	{
		ClearRows();

		List<PvpHistory> listHistory = Singleton<MyPvpInfo>.Instance.GetHistory();
		m_Empty.gameObject.SetActive(listHistory.Count == 0);

		// The stored list is oldest first, so it is walked backwards.
		for(int i = listHistory.Count - 1; i >= 0; --i)
		{
			PvpHistory Info = listHistory[i];

			GameObject Row = GameObject.Instantiate(m_RowTemplate.gameObject) as GameObject;
			if(Row == null)
				continue;

			Row.SetActive(true);
			Row.transform.parent = m_Grid.transform;
			Row.transform.localScale = Vector3.one;

			Transform tfRow = Row.transform;
			Helper.GetFindChildComponent<UISprite>(tfRow, "Sprite_Rank").spriteName = Singleton<MyPvpInfo>.Instance.GetRankIconName((e_LeagueType)Info.TargetRank);
			Helper.GetFindChildComponent<UILabel>(tfRow, "Label_Nick").text = Info.TargetNickName;
			Helper.GetFindChildComponent<UILabel>(tfRow, "Label_Score").text = Info.TargetScore.ToString("#,##0");
			Helper.GetFindChildComponent<UILabel>(tfRow, "Label_Result").text = Helper.GetUIString(Info.IsWin ? "PvpResult_Win" : "PvpResult_Lose");
			Helper.GetFindChildComponent<UILabel>(tfRow, "Label_Point").text = Info.GetScore.ToString("+#,##0;-#,##0;0");
			Helper.GetFindChildComponent<UILabel>(tfRow, "Label_Gold").text = Info.GetGold.ToString("#,##0");
			Helper.GetFindChildComponent<UILabel>(tfRow, "Label_Powder").text = Info.GetPowder.ToString("#,##0");
			Helper.GetFindChildComponent<UILabel>(tfRow, "Label_Time").text = Info.strTime;
		}

		m_Grid.repositionNow = true;
	}

	void ClearRows()
	{
		foreach(Transform t in m_Grid.GetChildList())
			GameObject.DestroyImmediate(t.gameObject);
	}
}
