/*
 * Fills one achievement row from the static table entry and the player's status for the same
 * index, and sends a claim packet when the reward button is tapped. Awake finds the child widgets
 * and wires the button, so SetInfo must run after Awake. SetInfo stores the index that
 * OnClick_Reward later sends, and it can be called again to refresh the row.
 */
using UnityEngine;

/// <summary>
/// One achievement row of Panel_Achievement: title, description, progress and reward of one
/// achievement, with a claim button while its reward is waiting.
/// </summary>
public class Achieve_Content : MonoBehaviour
{
	UILabel m_Title;
	UILabel m_Desc;
	UILabel m_Count;
	UILabel m_RewardValue;
	UISprite m_RewardIcon;
	UIButton m_RewardBtn;
	UILabel m_RewardBtnLabel;
	UISprite m_Complete;

	/// <summary>
	/// Stays 0 until SetInfo runs, and OnClick_Reward sends nothing while it is 0.
	/// </summary>
	int m_Index = 0;

	void Awake()
	{
		m_Title			= Helper.GetFindChildComponent<UILabel>(transform, "Label_Title");
		m_Desc			= Helper.GetFindChildComponent<UILabel>(transform, "Label_Desc");
		m_Count			= Helper.GetFindChildComponent<UILabel>(transform, "Label_Count");
		m_RewardValue	= Helper.GetFindChildComponent<UILabel>(transform, "Label_Reward");
		m_RewardIcon	= Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Reward");
		m_RewardBtn		= Helper.GetFindChildComponent<UIButton>(transform, "Button_Reward");
		// The label is looked up under the button rather than the row, so Button_Reward must exist
		// before this line runs.
		m_RewardBtnLabel= Helper.GetFindChildComponent<UILabel>(m_RewardBtn.transform, "Label");
		m_Complete		= Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Complete");

		EventDelegate onClickReward = new EventDelegate(this, "OnClick_Reward");
		// Set replaces the button's onClick list rather than appending to it, so the button calls
		// only OnClick_Reward on this component.
		EventDelegate.Set(m_RewardBtn.onClick, onClickReward);
	}

	public void SetInfo(int Index)
	{
		m_Index = Index;

		DBDefine.AchievementInfo Info = Singleton<TableManager>.Instance.GetAchievementInfo(Index);
		AchievementStatusInfo Status = Singleton<MyAchievementInfo>.Instance.GetInfo(Index);
		// If either lookup misses, the row is hidden instead of showing old text. m_Index has
		// already been stored by then.
		if(Info == null || Status == null)
		{
			gameObject.SetActive(false);
			return;
		}

		m_Title.text = Helper.GetUIString(Info.strTitle);
		m_Desc.text = Helper.GetUIString(Info.strDesc);
		// For example, CurCount 1500 and MaxCount 2000 show as "1,500/2,000", with the group
		// separator taken from the current culture.
		m_Count.text = Helper.GetAppendString("{0}/{1}", Status.CurCount.ToString("#,##0"), Status.MaxCount.ToString("#,##0"));

		m_RewardValue.text = Info.iRewardValue.ToString("#,##0");
		// Reward types other than Gold, Powder_Offense, Essence and Cash get an empty sprite name.
		m_RewardIcon.spriteName = GetRewardIconName(Info.iRewardType);

		// Status 0 with the count reached is claimable (MyAchievementInfo.SetSort); 2 is complete.
		bool IsRewardable = (Status.Status == 0 && Status.CurCount == Status.MaxCount);
		bool IsComplete = (Status.Status == 2);

		// A claimable row both shows and enables the button, so a refresh turns a button back on
		// after OnClick_Reward disabled it.
		m_RewardBtn.gameObject.SetActive(IsRewardable);
		m_RewardBtn.isEnabled = IsRewardable;
		// The button text reuses the PvpSeasonReward_ButtonOk string id.
		m_RewardBtnLabel.text = Helper.GetUIString("PvpSeasonReward_ButtonOk");
		m_Complete.gameObject.SetActive(IsComplete);
	}

	string GetRewardIconName(int RewardType)
	{
		switch((AchieveDefine.e_RewardType)RewardType)
		{
		case AchieveDefine.e_RewardType.Gold:			return ItemHelper.GetMoneyIconName(ItemDefine.e_MoneyType.Gold);
		case AchieveDefine.e_RewardType.Powder_Offense:	return ItemHelper.GetMoneyIconName(ItemDefine.e_MoneyType.PsyPowder);
		case AchieveDefine.e_RewardType.Essence:		return ItemHelper.GetMoneyIconName(ItemDefine.e_MoneyType.PsyEssence);
		case AchieveDefine.e_RewardType.Cash:			return ItemHelper.GetMoneyIconName(ItemDefine.e_MoneyType.Diamond);
		}
		return string.Empty;
	}

	/// <summary>
	/// Claims the reward; the button is disabled at once so a second tap cannot claim twice.
	/// </summary>
	public void OnClick_Reward()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		if(m_Index == 0)
			return;

		// Nothing in this class enables the button again except a later SetInfo.
		m_RewardBtn.isEnabled = false;

		Packet_RewardAchievement Packet = new Packet_RewardAchievement();
		Packet.RewardIndex = m_Index;
		Packet.Send();
	}
}
