/*
 * Popup that either confirms finishing an item's reinforce or upgrade at once for diamonds, or
 * confirms selling the item, with SetSell switching which widgets show. Show starts a coroutine
 * that refreshes the held-cash and required-cash labels once per real-time second. ShowSell stops
 * that coroutine and fills in the item icon, grade and computed sell price. Both register with
 * UIPopupManager on first opening. The execute button sends a sell or complete-now request
 * depending on bSellMode, and Execute calls _Close, which stops the coroutine and hides the
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DBDefine;

public class ReinforceComplete : MonoBehaviour, IEscProcessor
{
	UILabel m_Title;
	UILabel m_MessageLabel;
	UISprite m_SpriteLine;
	UISprite m_CashIcon;
	UILabel m_CashLabel;
	UILabel m_CashValue;
	UILabel m_ReqCashLabel;
	UILabel m_ReqCashValue;
	UILabel m_ExeBtnLabel;
	UILabel m_CancelBtnLabel;

	// Sell
	UISprite m_ItemGradeIcon;
	UISprite m_SellMoneyIcon;
	/// <summary>
	/// One icon per item kind; ShowSell maps kind 1 to 4 onto indices 0 to 3.
	/// </summary>
	UISprite[] m_ItemIcon = new UISprite[4];

	Item_Grade m_GradeIcon;

	/// <summary>
	/// The equip on display; read by the refresh coroutine and by OnClickExecute for its UID.
	/// </summary>
	ItemDefine.Equip CompleteEquip;

	/// <summary>
	/// Handle kept so ShowSell and _Close can stop the refresh.
	/// </summary>
	Coroutine m_coUpdate;
	/// <summary>
	/// Chooses which request OnClickExecute sends, and whether OnReceiveSellItem closes the popup.
	/// </summary>
	bool bSellMode = false;

	void Awake()
	{
		m_Title = Helper.GetFindChildComponent<UILabel>(transform, "Label_Title");
		m_MessageLabel = Helper.GetFindChildComponent<UILabel>(transform, "Label_Message");
		m_SpriteLine = Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Line");
		m_CashIcon = Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Cash");
		m_CashIcon.spriteName = ItemHelper.GetMoneyIconName(ItemDefine.e_MoneyType.Diamond);
		m_CashLabel = Helper.GetFindChildComponent<UILabel>(transform, "Label_Cash");
		m_ReqCashLabel = Helper.GetFindChildComponent<UILabel>(transform, "Label_ReqCash");
		m_CashValue = Helper.GetFindChildComponent<UILabel>(transform, "Label_CashVal");
		m_ReqCashValue = Helper.GetFindChildComponent<UILabel>(transform, "Label_ReqCashVal");

		Transform trsIcons = transform.FindChild("Icons");

		m_ItemGradeIcon = Helper.GetFindChildComponent<UISprite>(trsIcons.transform, "ItemGradeIcon");
		for (int i = 0; i < 4; i++)
		{
			m_ItemIcon[i] = Helper.GetFindChildComponent<UISprite>(trsIcons.transform, "ItemIcon" + i);
			m_ItemIcon[i].spriteName = string.Empty; 
		}

		m_SellMoneyIcon = Helper.GetFindChildComponent<UISprite>(transform, "SellMoneyIcon");

		GameObject go = transform.FindChild("Button_Exe").gameObject;
		m_ExeBtnLabel = Helper.GetFindChildComponent<UILabel>(go.transform, "Label");
		go = transform.FindChild("Button_Cancel").gameObject;
		m_CancelBtnLabel = Helper.GetFindChildComponent<UILabel>(go.transform, "Label");

		// Starts hidden; Show and ShowSell activate the popup and push it to UIPopupManager.
		gameObject.SetActive(false);

		SetUIString();
	
		// Show and _Close call Clear on m_GradeIcon without a null check.
		if (transform != null) m_GradeIcon = Helper.GetFindChildComponent<Item_Grade>(transform, "GradeIcon");
	}

	void SetUIString()
	{
		m_CashLabel.text = Helper.GetUIString("HardCore_Have");
		m_ReqCashLabel.text = Helper.GetUIString("HardCore_Use");

		m_ExeBtnLabel.text = Helper.GetUIString("Button_Execute");
		m_CancelBtnLabel.text = Helper.GetUIString("Button_Cancel");
	}

	public IEnumerator Coroutine_UpdateOpenNowInfo()
	{
		while (true)
		{
			UpdateContents(CompleteEquip);
			// WaitForSecondsRealtime keeps refreshing even when Time.timeScale is 0.
			yield return new WaitForSecondsRealtime(1f);
		}
	}

	public void UpdateContents(ItemDefine.Equip equip)
	{
		m_CashValue.text = Singleton<MyAccount>.Instance.Cash.ToString("#,##0");

		// The cost comes from the remaining time and is recomputed on every tick as that time
		// drops.
		int reqCash = Helper.GetCompleteCost(equip.RemainTime);
		m_ReqCashValue.text = reqCash.ToString("#,##0");
	}

	public void Show(ItemDefine.Equip equip)
	{
		// The popup is pushed only when it turns active, so calling Show again while open does not
		// push it twice.
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
			Singleton<UIPopupManager>.Instance.PushPopupUI(this);
		}

		CompleteEquip = equip;
		SetSell(false);

		// An equip with no upgrade mode leaves the popup in non-sell layout with no timer and no
		// updated texts.
		if (equip.Mode == ItemDefine.e_UpgradeMode.None) return;

		m_coUpdate = StartCoroutine(Coroutine_UpdateOpenNowInfo());

		SetSell(false);

		m_Title.text = Helper.GetUIString("Dialog_Execution");
		m_ReqCashLabel.text = Helper.GetUIString("HardCore_Use");

		string upMode = string.Empty;
		if (CompleteEquip.Mode == ItemDefine.e_UpgradeMode.Reinforce)
		{
			upMode = Helper.GetUIString("Upgrade_Reinforce");
		}
		else
		{
			upMode = Helper.GetUIString("Upgrade_Upgrade");
		}
		// Upgrade_Now is a format string that receives the mode word.
		m_MessageLabel.text = Helper.GetAppendString(Helper.GetUIString("Upgrade_Now"), upMode);

		m_ExeBtnLabel.text = Helper.GetUIString("Button_Execute");

		m_GradeIcon.Clear();
	}

	public void ShowSell(ItemDefine.Equip equip)
	{
		if (gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
			Singleton<UIPopupManager>.Instance.PushPopupUI(this);
		}

		// Stopped because UpdateContents writes m_ReqCashValue and would overwrite the sell price.
		if (m_coUpdate != null)
		{
			StopCoroutine(m_coUpdate);
			m_coUpdate = null;
		}

		CompleteEquip = equip;
		SetSell(true);

		m_Title.text = Helper.GetUIString("Shop_Sell");
		m_MessageLabel.text = Helper.GetUIString("Ask_Sell");

		// Setting sell info.
		var itemInfo = Singleton<TableManager>.Instance.GetItemInfo(equip.TableIndex);
		// With no table row, the sell title and message show, but the icons and value keep what
		// they held before.
		if (itemInfo == null) return;

		var itemVarInfo = Singleton<TableManager>.Instance.GetItemVarInfo(itemInfo.iItemVarIdx);

		if (m_GradeIcon != null)
		{
			m_GradeIcon.SetGrade(equip.Grade, equip.GradeLimit);
			m_ItemGradeIcon.spriteName = Helper.GetAppendString("Icon_Grade_{0}", equip.Grade);
		}

		// Item kind is 1-based; kind 1 selects m_ItemIcon[0].
		int iKind = itemInfo.iKind - 1;
		m_ItemIcon[iKind].spriteName = itemInfo.sSIcon;
		m_ItemIcon[iKind].gameObject.SetActive(true);

		// Hides the other kind icons so only the matching one is visible.
		for (int i = 0; i < 4; i++)
		{
			if (i != iKind) m_ItemIcon[i].gameObject.SetActive(false);
		}

		DBDefine.ItemVarInfo var = Singleton<TableManager>.Instance.GetItemVarInfo(itemInfo.iItemVarIdx);

		// Ranges are passed in strength, dexterity, durability, luck order to CalcItemPow.
		int[] range = new int[] { equip.StrRange, equip.DexRange, equip.DurRange, equip.LucRange };

		float pow = ItemHelper.CalcItemPow(itemInfo, var, range, equip.Grade, equip.Level, false);
		int sellPrice = ItemHelper.CalcSellPrice(itemInfo, var, equip.Level, pow);
		m_ReqCashLabel.text = Helper.GetUIString("Shop_Sell");
		m_ReqCashValue.text = sellPrice.ToString("#,##0");

		m_ExeBtnLabel.text = Helper.GetUIString("Shop_Sell");
	}

	/// <summary>
	/// Sell mode shows the item and sell-money widgets and hides the held-cash label and value;
	/// complete mode does the reverse.
	/// </summary>
	void SetSell(bool bSet)
	{
		bSellMode = bSet;

		m_ItemGradeIcon.gameObject.SetActive(bSet);
		for (int i = 0; i < 4; i++)
		{
			m_ItemIcon[i].gameObject.SetActive(bSet);
		}
		m_SellMoneyIcon.gameObject.SetActive(bSet);

		m_CashLabel.gameObject.SetActive(!bSet);
		m_CashValue.gameObject.SetActive(!bSet);
	}

	public bool IsShow()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// Goes through UIPopupManager only when visible, so closing an already hidden popup does
	/// nothing.
	/// </summary>
	public void Close()
	{
		if (gameObject.activeSelf)
		{
			Singleton<UIPopupManager>.Instance.Close(this);
		}
	}

	void _Close()
	{
		m_GradeIcon.Clear();

		if (m_coUpdate != null)
		{
			StopCoroutine(m_coUpdate);
			m_coUpdate = null;
		}
		
		gameObject.SetActive(false);
	}

	public void OnClickCancel()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		Singleton<UIPopupManager>.Instance.Close(this);
	}

	public void OnClickExecute()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// When not connected, no request is sent, but the popup still closes.
		if (NetworkManager.IsConnectServer)
		{
			if (bSellMode)
			{
				// Sell
				Singleton<NetworkManager>.Instance.Send_SellItem(CompleteEquip.strUID);
			}
			else
			{
				// Complete
				Singleton<NetworkManager>.Instance.Send_ItemCompleteNow(CompleteEquip.strUID);
			}
		}

		Singleton<UIPopupManager>.Instance.Close(this);
	}

	public void OnReceiveSellItem()
	{
		// The sell reply is acted on only in sell mode, closing both this popup and the item
		// window.
		if (bSellMode)
		{
			Close();
			UI.ItemWindow.OnClickClose();
		}
	}

	/// <summary>
	/// Does the actual teardown through _Close: clears the grade, stops the refresh and hides the
	/// object.
	/// </summary>
	public void Execute()
	{
		_Close();
	}
}
