/*
 * Shows a prompt that tells the player which currency is short, and offers either a jump to the
 * shop's money menu or dismissal. SetInfo must run before the buttons are used, because both click
 * handlers branch on the money type it stores. SetInfo also fills the description label that Awake
 * cached.
 */
using UnityEngine;

public class Panel_Purchase : MonoBehaviour {

	Transform thisTransform = null;

	UILabel m_labelDesc;

	/// <summary>
	/// Starts at Max, which no switch here matches, so before SetInfo the move button behaves like
	/// OK.
	/// </summary>
	ItemDefine.e_MoneyType m_MoneyType = ItemDefine.e_MoneyType.Max;

	void Awake()
	{
		InitLanguage();
	}

	void InitLanguage()
	{
		thisTransform = transform;
		UILabel labelTitle = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Title");
		labelTitle.text = Helper.GetUIString("Purchase_Title");

		m_labelDesc = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Desc");

		UIButton btnMove = Helper.GetFindChildComponent<UIButton>(thisTransform, "MoveBtn");
		labelTitle = Helper.GetFindChildComponent<UILabel>(btnMove.transform, "Label");
		labelTitle.text = Helper.GetUIString("MoveToChargeMoney");;

		UIButton btnOk = Helper.GetFindChildComponent<UIButton>(thisTransform, "Button_Ok");
		labelTitle = Helper.GetFindChildComponent<UILabel>(btnOk.transform, "Label");
		labelTitle.text = Helper.GetUIString("Button_Ok");
	}

	public void SetInfo(ItemDefine.e_MoneyType MoneyType)
	{
		m_MoneyType = MoneyType;

		// Money types without a case leave the description label's earlier text unchanged.
		switch(m_MoneyType)
		{
		case ItemDefine.e_MoneyType.Gold:
			m_labelDesc.text = Helper.GetUIString("Purchase_Desc_Gold");
			break;
		case ItemDefine.e_MoneyType.PsyPowder:
			m_labelDesc.text = Helper.GetUIString("Purchase_Desc_Powder");
			break;
		case ItemDefine.e_MoneyType.PsyEssence:
			m_labelDesc.text = Helper.GetUIString("Purchase_Desc_Essence");
			break;
		case ItemDefine.e_MoneyType.Diamond:
			m_labelDesc.text = Helper.GetUIString("Purchase_Desc_Diamond");
			break;
		}

	}

	public void OnClick_MoveToShop()
	{
		int nMenuNum = 0;
		// Only Gold, PsyPowder and Diamond reach the shop. Any other type, PsyEssence included,
		// takes the OK path and returns.
		switch(m_MoneyType)
		{
		case ItemDefine.e_MoneyType.Gold:
			nMenuNum = 1;
			break;
		case ItemDefine.e_MoneyType.PsyPowder:
			nMenuNum = 2;
			break;
		case ItemDefine.e_MoneyType.Diamond:
			nMenuNum = 3;
			break;
		default:
			OnClick_Ok();
			return;
		}

		if(UI.ShopUI != null)
		{
			UI.ShopUI.IsCallRebirth = true;
			UI.ShopUI.Popup(ShopDefine.e_ShopMenuType.Money);
		}

		if(UI.BattlePopup != null){
			UI.BattlePopup.SetActiveRebirth(false);
		}

		thisTransform.gameObject.SetActive(false);
	}

	public void OnClick_Ok()
	{
		// When the battle popup's rebirth view is active, dismissing calls Rebirth.ReTimer. The
		// shop path instead hides that rebirth view.
		if(UI.BattlePopup != null && UI.BattlePopup.IsActiveRebirth){
			if(UI.Rebirth != null) UI.Rebirth.ReTimer();
		}

		thisTransform.gameObject.SetActive(false);
	}
}
