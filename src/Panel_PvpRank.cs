/*
 * Shows PvP rankings and battle history as two tabs, plus a season reward claim button and a
 * season end notice. Awake captions the tabs, caches the Ranking and History children and
 * remembers the reward label's color. SetInfo opens the ranking tab and sets the reward button
 * from the pending reward. It then requests the current league's ranking and the history from the
 * server.
 */
using UnityEngine;

public class Panel_PvpRank : MonoBehaviour {

	Transform thisTransform = null;
	
	UISprite m_spriteSelectRank;
	UISprite m_spriteSelectHistory;
	/// <summary>
	/// Captured in Awake so SetInfo can restore the label after it has been greyed.
	/// </summary>
	Color m_colorRewardLabel = Color.white;

	public PvpRank_Ranking m_Ranking{ get; private set; }
	public PvpRank_History m_History{ get; private set; }

	void Awake()
	{
		InitLanguage();
	}

	void InitLanguage()
	{
		thisTransform = transform;
		
		Transform transTitle = Helper.FindChild(thisTransform, "TitleImg");
		Transform transTitleButton = Helper.FindChild(transTitle, "Button_Rank");
		UILabel labelTitle = Helper.GetFindChildComponent<UILabel>(transTitleButton, "Label");
		labelTitle.text = Helper.GetUIString("Pvp_Rank");
		m_spriteSelectRank = Helper.GetFindChildComponent<UISprite>(transTitleButton, "Sprite");

		transTitleButton = Helper.FindChild(transTitle, "Button_History");
		labelTitle = Helper.GetFindChildComponent<UILabel>(transTitleButton, "Label");
		labelTitle.text = Helper.GetUIString("PvpRank_BtnHistory");
		m_spriteSelectHistory = Helper.GetFindChildComponent<UISprite>(transTitleButton, "Sprite");

		m_Ranking = Helper.GetFindChildComponent<PvpRank_Ranking>(thisTransform, "RankInfo");
		m_History = Helper.GetFindChildComponent<PvpRank_History>(thisTransform, "HistoryInfo");

		Transform transRewardLabel = thisTransform.FindChild("TitleImg/Button_Reward/Label");
		if(transRewardLabel != null)
			m_colorRewardLabel = transRewardLabel.GetComponent<UILabel>().color;

		UILabel labeldesc = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_SeasonExplain");
		
		if(Singleton<MyPvpInfo>.Instance.IsSeason == true)
		{
			// The format string receives the first four '-'-separated fields of SeasonEndTime, so
			// that string needs at least four fields.
			string[] strTemp =  Singleton<MyPvpInfo>.Instance.SeasonEndTime.Split('-');
			labeldesc.text = Helper.GetAppendString(Helper.GetUIString("Pvp_SeasonEndTime"),strTemp[0],strTemp[1],strTemp[2],strTemp[3]);
		}
		else
		{
			labeldesc.text = Helper.GetUIString("Pvp_SeasonEnd");
		}
	}

	public void SetInfo()
	{
		SelectUI(0);
		
		m_Ranking.gameObject.SetActive(true);
		m_History.gameObject.SetActive(false);

		// The reward button is optional. Without it, the panel skips the reward state entirely.
		if(transform.FindChild("TitleImg/Button_Reward") != null)
		{
			UILabel label = transform.FindChild("TitleImg/Button_Reward/Label").GetComponent<UILabel>();
			label.text = Helper.GetUIString("PvpSeasonReward_ButtonOk");

			// With no pending reward, the button is disabled, its sprite is hidden and its label
			// is greyed. Otherwise all three are restored.
			if(Singleton<MyPvpInfo>.Instance.CurrentPvpReward <= 0)
			{
				transform.FindChild("TitleImg/Button_Reward").GetComponent<UIButton>().enabled = false;
				transform.FindChild("TitleImg/Button_Reward/Sprite").gameObject.SetActive(false);
				label.color = new Color(0.5f, 0.5f, 0.5f);
			}
			else
			{
				transform.FindChild("TitleImg/Button_Reward").GetComponent<UIButton>().enabled = true;
				transform.FindChild("TitleImg/Button_Reward/Sprite").gameObject.SetActive(true);
				label.color = m_colorRewardLabel;
			}
		}

		// Packet Send
		Singleton<NetworkManager>.Instance.Send_PvpRank((int)Singleton<MyPvpInfo>.Instance.ProgressLeague);

		// The history request's flag tells whether any history entries are already held.
		if(Singleton<MyPvpInfo>.Instance.GetHistoryCount() > 0)
			Singleton<NetworkManager>.Instance.Send_PvpHistory(true);
		else
			Singleton<NetworkManager>.Instance.Send_PvpHistory(false);
	}

	/// <summary>
	/// 0 selects ranking and 1 selects history; other values change nothing. The highlight sprites
	/// and the child panels switch together.
	/// </summary>
	void SelectUI(int Num)
	{
		if(Num == 0)
		{
			m_spriteSelectRank.gameObject.SetActive(true);
			m_spriteSelectHistory.gameObject.SetActive(false);

			m_Ranking.gameObject.SetActive(true);
			m_History.gameObject.SetActive(false);
		}
		else if(Num == 1)
		{
			m_spriteSelectRank.gameObject.SetActive(false);
			m_spriteSelectHistory.gameObject.SetActive(true);

			m_Ranking.gameObject.SetActive(false);
			m_History.gameObject.SetActive(true);
		}
	}

	public void OnClick_Close()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		thisTransform.gameObject.SetActive(false);
	}

	public void OnClcik_ButtonRank()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		SelectUI(0);
	}

	public void OnClick_ButtonHistory()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		SelectUI(1);

		// History is requested again on every switch to this tab.
		if(Singleton<MyPvpInfo>.Instance.GetHistoryCount() > 0)
			Singleton<NetworkManager>.Instance.Send_PvpHistory(true);
		else
			Singleton<NetworkManager>.Instance.Send_PvpHistory(false);
	}

	public void OnClick_ButtonReward()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// The button is greyed before the claim is sent, so it is already disabled while the
		// request is pending. Only SetInfo re-enables it, and only when a reward is pending.
		transform.FindChild("TitleImg/Button_Reward").GetComponent<UIButton>().enabled = false;
		transform.FindChild("TitleImg/Button_Reward/Sprite").gameObject.SetActive(false);

		UILabel label = transform.FindChild("TitleImg/Button_Reward/Label").GetComponent<UILabel>();
		label.color = new Color(0.5f, 0.5f, 0.5f);

		Singleton<NetworkManager>.Instance.Send_PvpSeasonReward();
	}
}
