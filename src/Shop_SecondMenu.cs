using UnityEngine;

/// <summary>
/// The shop's second menu ("2ndMenu"): one tab per shop menu (equipment, misc, money) and the item
/// grid of the selected one. It also holds the row picked for buying and the row a buy request was
/// sent for.
/// </summary>
public class Shop_SecondMenu : MonoBehaviour
{
	Shop_SecondMenu_Tab[] m_Tab = new Shop_SecondMenu_Tab[(int)ShopDefine.e_ShopMenuType.Max];
	Shop_ItemGrid m_ItemGrid;

	ShopDefine.e_ShopMenuType m_CurrentMenu = ShopDefine.e_ShopMenuType.Money;

	public int BuyItemIndex { get; set; }
	public Shop_Item SelectedItem { get; set; }
	public Shop_Item SendItem { get; set; }

	void Awake()
	{
		for(int i = 0; i < (int)ShopDefine.e_ShopMenuType.Max; ++i)
		{
			m_Tab[i] = Helper.GetFindChildrenComponent<Shop_SecondMenu_Tab>(transform, Helper.GetAppendString("Tab{0}", i));
		}

		m_ItemGrid = Helper.GetFindChildrenComponent<Shop_ItemGrid>(transform, "ItemGrid");

		// The ShopItem child is the hidden row template the grid pools.
		Transform tfItem = Helper.FindChildren(transform, "ShopItem");
		if(tfItem != null && m_ItemGrid != null)
		{
			tfItem.gameObject.SetActive(false);
			m_ItemGrid.SetPrefab(tfItem.gameObject);
		}
	}

	void Start()
	{
		string[] TabKey = { "Shop_Equipment", "Shop_Misc", "Shop_Money" };
		for(int i = 0; i < (int)ShopDefine.e_ShopMenuType.Max; ++i)
		{
			if(m_Tab[i] != null)
				m_Tab[i].SetTabLabel(Helper.GetUIString(TabKey[i]));
		}
	}

	public void SetMenu(ShopDefine.e_ShopMenuType Type)
	{
		if(Type >= ShopDefine.e_ShopMenuType.Max)
			Type = ShopDefine.e_ShopMenuType.Money;

		m_CurrentMenu = Type;

		BuyItemIndex = 0;
		SelectedItem = null;

		for(int i = 0; i < (int)ShopDefine.e_ShopMenuType.Max; ++i)
		{
			if(m_Tab[i] != null && m_Tab[i].ToggleBtn != null)
				m_Tab[i].Toggle(i == (int)Type);
		}

		if(m_ItemGrid != null)
			m_ItemGrid.UpdateShopItem();
	}

	/// <summary>
	/// The shop table kind (e_ShopKind) of the selected menu.
	/// </summary>
	public int GetSelectedKind()
	{
		switch(m_CurrentMenu)
		{
		case ShopDefine.e_ShopMenuType.Equipment:	return (int)ShopDefine.e_ShopKind.Equipment;
		case ShopDefine.e_ShopMenuType.Misc:		return (int)ShopDefine.e_ShopKind.Misc;
		}
		return (int)ShopDefine.e_ShopKind.Money;
	}

	public void OnClick_Equipment()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		SetMenu(ShopDefine.e_ShopMenuType.Equipment);
	}

	public void OnClick_Misc()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		SetMenu(ShopDefine.e_ShopMenuType.Misc);
	}

	public void OnClick_Money()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		SetMenu(ShopDefine.e_ShopMenuType.Money);
	}

	/// <summary>
	/// After a buy the balances changed, so every row rechecks whether it can still be bought.
	/// </summary>
	public void OnBuyItem()
	{
		SendItem = null;

		if(m_ItemGrid != null)
			m_ItemGrid.UpdatePrice();
	}

	/// <summary>
	/// Rechecks the price state of the row picked for buying.
	/// </summary>
	public void SetBuyBtnMode()
	{
		if(SelectedItem != null)
			SelectedItem.UpdatePrice();
	}

	public void SetAdsCoolTime(int Num, int Min, float fRemainTime)
	{
		if(m_ItemGrid != null)
			m_ItemGrid.SetAdsCoolTime(Num, Min, fRemainTime);
	}

	public void EnableAdsCoolTime(int Num, bool bEnable)
	{
		if(m_ItemGrid != null)
			m_ItemGrid.EnableAdsCoolTime(Num, bEnable);
	}
}
