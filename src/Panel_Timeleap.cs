/*
 * Drives a popup where the player picks one of nine areas, sees the gold and powder a rebirth back
 * to that area's start level would give, and confirms either a plain move or a paid move with a
 * bonus. Awake caches child widgets and sets localized labels once. SetInfo resets the view and
 * opens area buttons up to the account's area type. Picking an area stores m_SelectAreaNum and
 * recomputes the reward. Both confirm buttons fill and show the inner Move panel and record
 * IsAddMove; OnClick_Move or AdsEnd then sends the selected area's start level with Send_Rebirth
 * and clears and hides everything.
 */
using UnityEngine;
using DBDefine;

public class Panel_Timeleap : MonoBehaviour
{
	Transform thisTransform;

	UIButton m_buttonAddOk;
	UIButton m_buttonOk;

	UILabel m_labelRewardGold;
	UILabel m_labelRewardPowder;

	UILabel m_labelMoveTitle;
	UILabel m_labelMoveDesc;
	UILabel m_labelMoveAdsValue;

	UIPanel m_panel_Move;

	/// <summary>
	/// Reward row read with key 2 in Awake and reused for the paid option; when null, the paid
	/// button's labels keep their prefab text and OnClick_AddOk does nothing.
	/// </summary>
	RebirthRewardInfo m_RebirthAddInfo;
	/// <summary>
	/// Nine area buttons indexed by area number; the same index is cast to GameDefine.e_AreaType to
	/// look up start levels.
	/// </summary>
	ButtonArea[] m_buttonArea = new ButtonArea[9];
	/// <summary>
	/// -1 means no area is selected; SetRewarInfo, OnClick_AddOk and OnClick_Ok return early on it.
	/// </summary>
	int m_SelectAreaNum = -1;

	void Awake()
	{
		thisTransform = transform;

		UILabel label;

		label = Helper.GetFindChildrenComponent<UILabel>(thisTransform, "Label_Title");
		label.text = Helper.GetUIString("Timeleap_Title");

		label = Helper.GetFindChildrenComponent<UILabel>(thisTransform, "Label_Reward");
		label.text = Helper.GetUIString("Timeleap_Reward");

		m_buttonAddOk = Helper.GetFindChildComponent<UIButton>(thisTransform, "Button_AddOk");
		label = Helper.GetFindChildComponent<UILabel>(m_buttonAddOk.transform, "Label");
		label.text = Helper.GetUIString("Button_Timeleap_AddOk");

		UILabel label_Value = Helper.GetFindChildComponent<UILabel>(m_buttonAddOk.transform, "Label_Value");
		UISprite sprite_MoneyType = Helper.GetFindChildComponent<UISprite>(m_buttonAddOk.transform, "Sprite_MoneyType");
		UILabel label_MoneyValue = Helper.GetFindChildComponent<UILabel>(sprite_MoneyType.transform, "Label");
		m_RebirthAddInfo = Singleton<TableManager>.Instance.GetRebirthRewardInfo(2);
		if (m_RebirthAddInfo != null)
		{
			switch (m_RebirthAddInfo.iMoneyType)
			{
				case 0: sprite_MoneyType.spriteName = "Iocn_gold_normal"; break;
				case 1: sprite_MoneyType.spriteName = "Iocn_powder_normal"; break;
				case 3: sprite_MoneyType.spriteName = "Iocn_cristal_normal"; break;
				default: sprite_MoneyType.spriteName = string.Empty; break;
			}
			// Shows the multiplier as a percentage above 1, e.g. fRewardMultiply 1.5 gives (0.5 *
			// 100) "50" and so "+50%".
			label_Value.text = Helper.GetAppendString("+{0}%", (((m_RebirthAddInfo.fRewardMultiply - 1) * 100f).ToString("0")));
			// "#,##0" groups thousands, so 12000 becomes "X12,000".
			label_MoneyValue.text = Helper.GetAppendString("X{0}", m_RebirthAddInfo.iMoneyValue.ToString("#,##0"));
		}

		m_buttonOk = Helper.GetFindChildrenComponent<UIButton>(thisTransform, "Button_Ok");
		label = Helper.GetFindChildrenComponent<UILabel>(m_buttonOk.transform, "Label");
		label.text = Helper.GetUIString("Button_Timeleap_Ok");

		UIButton button_Cancel = Helper.GetFindChildrenComponent<UIButton>(thisTransform, "Button_Cancel");
		label = Helper.GetFindChildrenComponent<UILabel>(button_Cancel.transform, "Label");
		label.text = Helper.GetUIString("Button_Cancel");

		UISprite sprite_RewardBoxBg = Helper.GetFindChildrenComponent<UISprite>(thisTransform, "Sprite_RewardBoxBg");
		m_labelRewardGold = Helper.GetFindChildrenComponent<UILabel>(sprite_RewardBoxBg.transform, "Label_Reward_Gold");
		m_labelRewardPowder = Helper.GetFindChildrenComponent<UILabel>(sprite_RewardBoxBg.transform, "Label_Reward_Powder");

		UISprite sprite_AreaBoxBg = Helper.GetFindChildrenComponent<UISprite>(thisTransform, "Sprite_AreaBoxBg");

		// All nine buttons are built here whatever the unlock state; SetInfo later opens only the
		// unlocked ones.
		for (int i = 0; i < 9; i++)
		{
			m_buttonArea[i] = new ButtonArea();
			m_buttonArea[i].Init(sprite_AreaBoxBg.transform, i);
		}

		m_panel_Move = Helper.GetFindChildComponent<UIPanel>(thisTransform, "Panel_Move");
		m_labelMoveTitle = Helper.GetFindChildComponent<UILabel>(m_panel_Move.transform, "Label_Title");
		m_labelMoveDesc = Helper.GetFindChildComponent<UILabel>(m_panel_Move.transform, "Label_Desc");

		UIButton button_AdsOk = Helper.GetFindChildComponent<UIButton>(m_panel_Move.transform, "Button_AdsOk");
		label = Helper.GetFindChildComponent<UILabel>(button_AdsOk.transform, "Label");
		label.text = Helper.GetUIString("Timeleap_Ads");

		m_labelMoveAdsValue = Helper.GetFindChildComponent<UILabel>(button_AdsOk.transform, "Label_Value");

		UIButton button_Ok = Helper.GetFindChildComponent<UIButton>(m_panel_Move.transform, "Button_Ok");
		label = Helper.GetFindChildComponent<UILabel>(button_Ok.transform, "Label");
		label.text = Helper.GetUIString("Button_Timeleap_Ok");

		UIButton button_Cancel_Move = Helper.GetFindChildComponent<UIButton>(m_panel_Move.transform, "Button_Cancel");
		label = Helper.GetFindChildComponent<UILabel>(button_Cancel_Move.transform, "Label");
		label.text = Helper.GetUIString("Button_Cancel");
	}

	public void SetInfo()
	{
		// The area type's integer value is used as a count, so 3 opens indices 0 to 2; a value
		// above 9 would index past m_buttonArea.
		int maxAreaNum = (int)Singleton<MyAccount>.Instance.BattleNormalInfo.AreaType;
		
		for (int i = 0; i < maxAreaNum; i++)
		{
			m_buttonArea[i].Open();
		}

		m_labelRewardGold.text = "0";
		m_labelRewardPowder.text = "0";

		// Both confirm buttons stay disabled until an area is picked whose start level differs
		// from the current level.
		m_buttonAddOk.isEnabled = false;
		m_buttonOk.isEnabled = false;

		m_panel_Move.gameObject.SetActive(false);
	}

	void SelectArea(int AreaNum)
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// Picking the already selected area only plays the click and does not recompute.
		if (m_SelectAreaNum == AreaNum) return;

		// The old highlight is cleared before the new one is set, so only one area shows as
		// selected.
		if (m_SelectAreaNum >= 0) m_buttonArea[m_SelectAreaNum].UnSelect();

		m_SelectAreaNum = AreaNum;
		m_buttonArea[m_SelectAreaNum].Select();

		SetRewarInfo();
	}

	public void SetRewarInfo()
	{
		if (m_SelectAreaNum < 0) return;

		MobGoldVarInfo mmInfo = Singleton<TableManager>.Instance.GetMobGoldInfo(520000100);
		float curLevel = Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel;
		float beginLevel = Singleton<MyAccount>.Instance.BattleNormalInfo.GetAreaStartStageLevel((GameDefine.e_AreaType)m_SelectAreaNum);

		// Already at the area's start level means nothing to gain, so both buttons are disabled
		// and zeros shown.
		if (curLevel == beginLevel)
		{
			m_buttonAddOk.isEnabled = false;
			m_buttonOk.isEnabled = false;
			m_labelRewardGold.text = "0";
			m_labelRewardPowder.text = "0";
		}
		else
		{
			m_buttonAddOk.isEnabled = true;
			m_buttonOk.isEnabled = true;

			// Gold is v1*(c²-b²) + v2*(c-b) + v0*(c³-b³) + v3, with c the current level and b the
			// start level, summed as decimal. For example, c=10, b=1, v0=v1=v2=1 and v3=0 give 99
			// + 9 + 999 = 1107.
			decimal rateA0, rateA1, rateB;
			rateA0 = (decimal)Mathf.Pow(curLevel, 2);
			rateA1 = (decimal)Mathf.Pow(beginLevel, 2);
			rateB = (decimal)mmInfo.fRewardGoldValue0 * ((decimal)Mathf.Pow(curLevel, 3) - (decimal)Mathf.Pow(beginLevel, 3));

			decimal gold = (decimal)mmInfo.fRewardGoldValue1 * (rateA0 - rateA1);
			gold += (decimal)(mmInfo.fRewardGoldValue2 * (curLevel - beginLevel));
			gold += rateB + (decimal)mmInfo.fRewardGoldValue3;

			m_labelRewardGold.text = gold.ToString("#,##0");

			// By precedence, only the second term is scaled by the level gap: c(c+1)*min +
			// (c+2)(c+3)*max/2*(c-b). The sum is divided by c^p0 and by p1, then truncated. For
			// example, c=2, b=1, min=1, max=2, p0=p1=1 gives 6 + 20 = 26, divided by 2, giving 13.
			int powder = (int)((curLevel * (curLevel + 1) * mmInfo.iMobGoldMin + (curLevel + 2) * (curLevel + 3) * mmInfo.iMobGoldMax / 2f * (curLevel - beginLevel)) / Mathf.Pow(curLevel, mmInfo.fRewardPowderValue0) / mmInfo.fRewardPowderValue1);
			m_labelRewardPowder.text = powder.ToString("#,##0");
		}
	}

	/// <summary>
	/// Records which option the Move panel was opened for; OnClick_Move and AdsEnd pass it to
	/// Send_Rebirth.
	/// </summary>
	bool IsAddMove;

	void SetActiveMoveInfo(bool IsAddMove)
	{
		RebirthRewardInfo rebirthInfo = m_RebirthAddInfo;
		// The plain move reads the row with key 1, and the paid move uses the row cached in Awake.
		if (IsAddMove == false) rebirthInfo = Singleton<TableManager>.Instance.GetRebirthRewardInfo(1);

		// With no row, the panel stays hidden and IsAddMove keeps its previous value.
		if (rebirthInfo == null) return;

		if (IsAddMove)
		{
			m_labelMoveTitle.text = Helper.GetUIString("Timeleap_AddMove_Title");
			m_labelMoveDesc.text = Helper.GetUIString("Timeleap_AddMove_Desc");
		}
		else
		{
			m_labelMoveTitle.text = Helper.GetUIString("Timeleap_Move_Title");
			m_labelMoveDesc.text = Helper.GetUIString("Timeleap_Move_Desc");
		}

		// Ad bonus shown as a percent, e.g. fAdRewardBonus 0.2 gives "+20%".
		m_labelMoveAdsValue.text = Helper.GetAppendString("+{0}%", ((rebirthInfo.fAdRewardBonus * 100f).ToString("0")));

		// Set before the panel opens, so the later send uses the mode the player confirmed.
		this.IsAddMove = IsAddMove;

		m_panel_Move.gameObject.SetActive(true);
	}

	void UnSelectArea()
	{
		m_SelectAreaNum = -1;

		// Closes all nine buttons, including locked ones, so SetInfo must run again to reopen
		// them.
		for (int i = 0; i < 9; i++)
		{
			m_buttonArea[i].Close();
		}
	}

	public void OnClick_AddOk()
	{
		if (m_SelectAreaNum < 0) return;

		if (m_RebirthAddInfo == null) return;

		Singleton<SoundManager>.Instance.UIClickSound();

		bool bCheckHaveMoney = false;
		// Types 0, 1 and 3 are compared with Money_Gold, Money_Powder and Cash, matching the icon
		// cases in Awake; any other type leaves the check false.
		switch (m_RebirthAddInfo.iMoneyType)
		{
			case 0: bCheckHaveMoney = m_RebirthAddInfo.iMoneyValue <= Singleton<MyAccount>.Instance.Money_Gold; break;
			case 1: bCheckHaveMoney = m_RebirthAddInfo.iMoneyValue <= Singleton<MyAccount>.Instance.Money_Powder; break;
			case 3: bCheckHaveMoney = m_RebirthAddInfo.iMoneyValue <= Singleton<MyAccount>.Instance.Cash; break;
		}

		if (bCheckHaveMoney)
		{
			SetActiveMoveInfo(true);
		}
		else
		{
			// Any shortfall opens the diamond purchase popup, whatever the money type.
			if (UI.BattlePopup != null) UI.BattlePopup.SetActivePurchase(ItemDefine.e_MoneyType.Diamond);
		}
	}

	public void OnClick_Ok()
	{
		if (m_SelectAreaNum < 0) return;

		Singleton<SoundManager>.Instance.UIClickSound();

		SetActiveMoveInfo(false);
	}

	public void OnClick_Cancel()
	{
		// The first Cancel only closes an open Move panel, without a sound; the next one clears
		// the selection and hides the whole popup.
		if (m_panel_Move.gameObject.activeSelf)
		{
			m_panel_Move.gameObject.SetActive(false);
		}
		else
		{
			Singleton<SoundManager>.Instance.UIClickSound();

			UnSelectArea();
			m_buttonAddOk.isEnabled = false;
			m_buttonOk.isEnabled = false;

			thisTransform.gameObject.SetActive(false);
		}
	}

	public void OnClick_Area0() { SelectArea(0); }
	public void OnClick_Area1() { SelectArea(1); }
	public void OnClick_Area2() { SelectArea(2); }
	public void OnClick_Area3() { SelectArea(3); }
	public void OnClick_Area4() { SelectArea(4); }
	public void OnClick_Area5() { SelectArea(5); }
	public void OnClick_Area6() { SelectArea(6); }
	public void OnClick_Area7() { SelectArea(7); }
	public void OnClick_Area8() { SelectArea(8); }

	public void OnClick_MoveAds()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// Only shows the ad; no rebirth is sent from here.
		Singleton<GameManager>.Instance.ShowUnityAds(false);
	}

	public void OnClick_Move()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// Needs a selected area; the index is still set here because UnSelectArea runs after the
		// send.
		int beginLevel = Singleton<MyAccount>.Instance.BattleNormalInfo.GetAreaStartStageLevel((GameDefine.e_AreaType)m_SelectAreaNum);
		
		// The third argument is false here and true in AdsEnd, which marks the ad-watched send.
		Singleton<NetworkManager>.Instance.Send_Rebirth(beginLevel, IsAddMove, false);

		UnSelectArea();

		m_panel_Move.gameObject.SetActive(false);

		thisTransform.gameObject.SetActive(false);
	}

	public void OnClick_MoveCancel()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		m_panel_Move.gameObject.SetActive(false);
	}

	public void AdsEnd()
	{
		// Same sequence as OnClick_Move, but it sends with the ad flag set.
		int beginLevel = Singleton<MyAccount>.Instance.BattleNormalInfo.GetAreaStartStageLevel((GameDefine.e_AreaType)m_SelectAreaNum);

		Singleton<NetworkManager>.Instance.Send_Rebirth(beginLevel, IsAddMove, true);

		UnSelectArea();

		m_panel_Move.gameObject.SetActive(false);

		thisTransform.gameObject.SetActive(false);
	}
}
