using UnityEngine;

/// <summary>
/// Shop result popup (in the ReinforceUI prefab): the bought item and the gold left after a buy, or
/// the shortage message of the currency a buy or reinforce could not pay. It lives on the
/// UIPopupManager stack.
/// </summary>
public class Shop_Result : MonoBehaviour, IEscProcessor
{
	UILabel m_Title;
	UILabel m_Message;
	UILabel m_ItemName;
	UILabel m_Option;
	UISprite m_MoneyIcon;
	UILabel m_Money;

	void Awake()
	{
		m_Title		= Helper.GetFindChildComponent<UILabel>(transform, "Label_Title");
		m_Title.text = Helper.GetUIString("Dialog_Result");
		m_Message	= Helper.GetFindChildComponent<UILabel>(transform, "Label_Message");
		m_ItemName	= Helper.GetFindChildComponent<UILabel>(transform, "Label_ItemName");
		m_Option	= Helper.GetFindChildComponent<UILabel>(transform, "Label_Option");
		m_MoneyIcon	= Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Money");
		m_Money		= Helper.GetFindChildComponent<UILabel>(transform, "Label_Money");

		// Starts hidden so the first Show is seen as an opening and pushed once.
		gameObject.SetActive(false);
	}

	private void Open()
	{
		if(gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
			Singleton<UIPopupManager>.Instance.PushPopupUI(this);
		}
	}

	/// <summary>
	/// MyGold is the gold balance the server reports after the buy.
	/// </summary>
	public void ShowBuyResult(long MyGold, int OptionIndex, ItemDefine.Equip equipItem)
	{
		m_Message.text = Helper.GetUIString("Shop_BuyResult");

		string strName = string.Empty;
		if(equipItem != null)
		{
			DBDefine.CommonItemInfo ItemInfo = Singleton<TableManager>.Instance.GetItemInfo(equipItem.TableIndex);
			if(ItemInfo != null)
				strName = Singleton<TableManager>.Instance.GetStringInfo(ItemInfo.iName);
		}
		else if(UI.ShopUI != null && UI.ShopUI.Menu.SendItem != null)
		{
			strName = UI.ShopUI.Menu.SendItem.GetBuyItemName();
		}
		m_ItemName.text = strName;

		// An option index of 0 means the new equipment has no random option.
		if(equipItem != null && OptionIndex > 0 && equipItem.Option.DBInfo != null)
			m_Option.text = ItemHelper.GetItemOptionString(equipItem, 0);
		else
			m_Option.text = string.Empty;

		m_MoneyIcon.gameObject.SetActive(true);
		m_MoneyIcon.spriteName = ItemHelper.GetMoneyIconName(ItemDefine.e_MoneyType.Gold);
		m_Money.gameObject.SetActive(true);
		m_Money.text = MyGold.ToString("#,##0");

		Open();
	}

	/// <summary>
	/// MoneyType is the DB currency code (ItemHelper.GetMoneyType).
	/// </summary>
	public void ShowBuyFail(int MoneyType)
	{
		ItemDefine.e_MoneyType eMoneyType = ItemHelper.GetMoneyType(MoneyType);

		switch(eMoneyType)
		{
		case ItemDefine.e_MoneyType.Gold:		m_Message.text = Helper.GetUIString("Purchase_Desc_Gold");		break;
		case ItemDefine.e_MoneyType.PsyPowder:	m_Message.text = Helper.GetUIString("Purchase_Desc_Powder");	break;
		case ItemDefine.e_MoneyType.PsyEssence:	m_Message.text = Helper.GetUIString("Purchase_Desc_Essence");	break;
		case ItemDefine.e_MoneyType.Diamond:	m_Message.text = Helper.GetUIString("Purchase_Desc_Diamond");	break;
		default:								m_Message.text = string.Empty;									break;
		}

		m_ItemName.text = string.Empty;
		m_Option.text = string.Empty;
		m_MoneyIcon.gameObject.SetActive(false);
		m_Money.gameObject.SetActive(false);

		Open();
	}

	public void OnClickOk()
	{
		if(gameObject.activeSelf == false)
			return;

		Singleton<SoundManager>.Instance.UIClickSound();
		Singleton<UIPopupManager>.Instance.Close(this);
	}

	public void Execute()
	{
		gameObject.SetActive(false);
	}
}
