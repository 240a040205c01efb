/*
 * Show resets the count to 1 and pushes the popup once. Plus, Minus and Max keep m_BuyCount
 * between 1 and GetMaxCount, and each press redraws the count and the total. OK sends the buy for
 * the chosen count, and Execute hides the popup and clears the item.
 */
using UnityEngine;

/// <summary>
/// Count picker for misc shop items: the player sets how many to buy, limited by what the balance
/// of the item's currency can pay, and the buy is sent for that count.
/// </summary>
public class Shop_MultiBuy : MonoBehaviour, IEscProcessor
{
	UILabel m_ItemName;
	UILabel m_Count;
	UISprite m_MoneyIcon;
	UILabel m_TotalPrice;

	Shop_Item m_Item = null;
	int m_BuyCount = 1;

	void Awake()
	{
		m_ItemName		= Helper.GetFindChildComponent<UILabel>(transform, "Label_ItemName");
		m_Count			= Helper.GetFindChildComponent<UILabel>(transform, "Label_Count");
		m_MoneyIcon		= Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Money");
		m_TotalPrice	= Helper.GetFindChildComponent<UILabel>(transform, "Label_Price");

		gameObject.SetActive(false);
	}

	public void Show(Shop_Item Item)
	{
		// GetMaxCount and UpdateCount read both table rows without null checks, so Show refuses an
		// item that lacks either.
		if(Item == null || Item.DBInfo == null || Item.ItemDBInfo == null)
			return;

		m_Item = Item;
		m_BuyCount = 1;

		m_ItemName.text = Item.GetBuyItemName();
		m_MoneyIcon.spriteName = ItemHelper.GetMoneyIconName(ItemHelper.GetMoneyType(Item.ItemDBInfo.iBuyCurrency));
		UpdateCount();

		// Only an opening pushes onto the popup stack, so calling Show again while it is open does
		// not push it twice.
		if(gameObject.activeSelf == false)
		{
			gameObject.SetActive(true);
			Singleton<UIPopupManager>.Instance.PushPopupUI(this);
		}
	}

	// 보유 재화로 살 수 있는 최대 개수
	int GetMaxCount()
	{
		int Price = m_Item.DBInfo.iBuyPrice;
		// A price of zero or less limits the count to one and avoids dividing by zero.
		if(Price <= 0)
			return 1;

		long Balance = 0;
		switch(ItemHelper.GetMoneyType(m_Item.ItemDBInfo.iBuyCurrency))
		{
		case ItemDefine.e_MoneyType.Gold:		Balance = Singleton<MyAccount>.Instance.Money_Gold;		break;
		case ItemDefine.e_MoneyType.PsyPowder:	Balance = Singleton<MyAccount>.Instance.Money_Powder;	break;
		case ItemDefine.e_MoneyType.PsyEssence:	Balance = Singleton<MyAccount>.Instance.Money_Essence;	break;
		case ItemDefine.e_MoneyType.Diamond:	Balance = Singleton<MyAccount>.Instance.Cash;			break;
		default:								return 1;
		}

		// With 1,050 gold and a price of 100, the maximum is 10; a balance below the price still
		// gives 1.
		long Max = Balance / Price;
		if(Max < 1)
			Max = 1;
		return (int)Mathf.Min(Max, int.MaxValue);
	}

	void UpdateCount()
	{
		m_Count.text = m_BuyCount.ToString();
		// The price is widened to long before multiplying, so a total such as 50,000 × 60,000 does
		// not overflow int.
		m_TotalPrice.text = ((long)m_Item.DBInfo.iBuyPrice * m_BuyCount).ToString("#,##0");
	}

	public void OnClick_Plus()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		if(m_Item == null)
			return;

		// The limit is recomputed on each press, so a balance change while the popup is open is
		// taken into account.
		if(m_BuyCount < GetMaxCount())
			++m_BuyCount;
		UpdateCount();
	}

	public void OnClick_Minus()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		if(m_Item == null)
			return;

		if(m_BuyCount > 1)
			--m_BuyCount;
		UpdateCount();
	}

	public void OnClick_Max()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		if(m_Item == null)
			return;

		m_BuyCount = GetMaxCount();
		UpdateCount();
	}

	public void OnClick_Ok()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// The item and count are kept in locals before Close, so the buy still goes out if closing
		// runs Execute, which clears m_Item.
		Shop_Item Item = m_Item;
		int Count = m_BuyCount;
		Singleton<UIPopupManager>.Instance.Close(this);

		if(Item != null)
			Item.SendBuyItem(Count);
	}

	public void OnClick_Cancel()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		Singleton<UIPopupManager>.Instance.Close(this);
	}

	public void Execute()
	{
		// With m_Item cleared, a later Plus, Minus or Max press only plays the click sound.
		m_Item = null;
		gameObject.SetActive(false);
	}
}
