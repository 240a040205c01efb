/*
 * Loads shop item rows from the Shopdb SQLite file and groups them two levels deep: by i_Kind into
 * a ShopCategory, then by i_Type into a list. Init reads every Shopinfo row and AddInfo files it
 * under its kind. ShopCategory.AddInfo then files it under its type, keeping table row order
 * within each list. The GetInfo overloads read that grouping back. CalcPrice derives a buy price
 * from item tables held by TableManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopCategory
{
	/// <summary>
	/// Sorted by i_Type, so iterating the tabs visits types in ascending order.
	/// </summary>
	public SortedDictionary<int, List<DBDefine.ShopItemInfo> > dicTab = new SortedDictionary<int, List<DBDefine.ShopItemInfo> >();

	public ShopCategory()
	{
	}

	/// <summary>
	/// Creates the list for a type on first use; rows with equal i_Type share one list in insertion
	/// order.
	/// </summary>
	public void AddInfo(DBDefine.ShopItemInfo Info)
	{
		List<DBDefine.ShopItemInfo> list = null;
		dicTab.TryGetValue(Info.iType, out list);
		if (null == list)
		{
			list = new List<DBDefine.ShopItemInfo>();
			dicTab.Add(Info.iType, list);
		}

		list.Add(Info);
	}
}

public class ShopDB : BaseDB
{
	private Dictionary<int, DBDefine.ShopItemInfo> m_dicShopItem = new Dictionary<int, DBDefine.ShopItemInfo>();
	private SortedDictionary<int, ShopCategory> m_dicShopCategory = new SortedDictionary<int, ShopCategory>();

	public ShopDB()
		: base()
	{
	}

	public override void Release()
	{
		base.Release();
		m_dicShopItem.Clear();
		m_dicShopCategory.Clear();
	}

	public override void Init()
	{
		base.Init();

		ReadSqliteDB("Shopdb");
		
		if (DB == null)
		{
			return;
		}

		SQLiteQuery qr = ReadQuery("Shopinfo");
		if (qr == null)
		{
			Debug.LogError("Shopinfo table is null");
			return;
		}
		
		while (qr.Step())
		{
			// No duplicate check on i_Index is made, so every row read is kept.
			DBDefine.ShopItemInfo RankingInfo = new DBDefine.ShopItemInfo();
			RankingInfo.iIndex = qr.GetInteger("i_Index");
			RankingInfo.iItemIndex = qr.GetInteger("i_ItemIndex");
			RankingInfo.iKind = qr.GetInteger("i_Kind");
			RankingInfo.iType = qr.GetInteger("i_Type");
			RankingInfo.iUseType = qr.GetInteger("i_UseType");
			RankingInfo.bBuyMultyTime = qr.GetBool("b_BuyMultyTime");
			RankingInfo.iAdsView = qr.GetInteger("i_AdvItem");
			RankingInfo.iBuyPrice = qr.GetInteger("i_Price");

			AddInfo(RankingInfo);
		}
		qr.Release();

		DB.Close();
	}

	private void AddInfo(DBDefine.ShopItemInfo Info)
	{
		ShopCategory cate = null;
		m_dicShopCategory.TryGetValue(Info.iKind, out cate);
		if (null == cate)
		{
			cate = new ShopCategory();
			m_dicShopCategory.Add(Info.iKind, cate);
		}

		cate.AddInfo(Info);
	}
	
	/// <summary>
	/// On success, returns the stored list itself, so changes made by the caller alter the cached
	/// data. Returns false with null when either the kind or the type is absent.
	/// </summary>
	public bool GetInfo(int iKind, int iType, out List<DBDefine.ShopItemInfo> lstShopItem)
	{
		ShopCategory cate = null;
		m_dicShopCategory.TryGetValue(iKind, out cate);
		if (null != cate)
		{
			cate.dicTab.TryGetValue(iType, out lstShopItem);
			if (null != lstShopItem)
			{
				return true;
			}
		}

		lstShopItem = null;
		return false;
	}

	/// <summary>
	/// Appends to the caller's list without clearing it, tab by tab in ascending type order.
	/// Returns false and adds nothing when the kind is unknown.
	/// </summary>
	public bool GetInfo(int iKind, List<DBDefine.ShopItemInfo> lstShopItem)
	{
		ShopCategory cate = null;
		m_dicShopCategory.TryGetValue(iKind, out cate);
		if (null != cate)
		{
			foreach (KeyValuePair<int, List<DBDefine.ShopItemInfo> > kvp in cate.dicTab)
			{
				int iType = kvp.Key;
				List<DBDefine.ShopItemInfo> shopItem = kvp.Value;
				for (int i = 0; i < shopItem.Count; ++i)
				{
					lstShopItem.Add(shopItem[i]);
				}
			}

			return true;
		}
		
		lstShopItem = null;
		return false;
	}

	/// <summary>
	/// Picks the equipment table or the misc table by shop kind and returns, leaving the price
	/// unchanged, when the lookup finds nothing. Otherwise the price is computed from the item
	/// power and its variation info.
	/// </summary>
	private void CalcPrice(DBDefine.ShopItemInfo Info)
	{
		DBDefine.BaseItemInfo itemInfo = null;
		switch((ShopDefine.e_ShopKind)Info.iKind)
		{
			case ShopDefine.e_ShopKind.Equipment:
				itemInfo = Singleton<TableManager>.Instance.GetItemInfo(Info.iItemIndex);
				if (null == itemInfo)
				{
					return;
				}
				break;
            case ShopDefine.e_ShopKind.Misc:
            case ShopDefine.e_ShopKind.Combo:
			case ShopDefine.e_ShopKind.Money:
				itemInfo = Singleton<TableManager>.Instance.GetMiscItemInfo(Info.iItemIndex);
				if (null == itemInfo)
				{
					return;
				}
				break;
		}

		DBDefine.ItemVarInfo varInfo = Singleton<TableManager>.Instance.GetItemVarInfo(itemInfo.iItemVarIdx);
		// Scratch buffer of four values handed to CalcItemPow; only the returned power is used
		// afterwards.
		int[] iValue = new int[4];
		float fItemPow = ItemHelper.CalcItemPow(itemInfo, varInfo, iValue, 0, 1, false);
		Info.iBuyPrice = ItemHelper.CalcBuyPrice(itemInfo, varInfo, fItemPow);
	}
}
