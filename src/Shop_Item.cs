/*
 * Drives one shop row. SetShopItem reads a shop table entry and looks up the item in the equipment
 * or misc table according to the shop kind. It then fills the icon slot, name, hero-use label and
 * price, and derives CanBuy from the balance of the item's currency. Misc rows can swap the buy
 * button for an ad button, whose cooldown fill, label and alert the grid drives through
 * SetAdsCoolTime, EnableAdsCoolTime and UpdateAlert. A buy click does one of four things: an
 * in-app purchase when GetBillingId returns an id, a network buy, the multi-buy panel, or a
 * failure popup. Awake must run first, because every other method uses the child widgets it
 * caches.
 */
using UnityEngine;


public class Shop_Item : MonoBehaviour
{
    private UISprite m_Select;
    private Color m_NonSelectColor;
    private UISprite m_IconBG;
    private UIButton m_IconBGBtn;
    private Collider m_IconBGCol;
    /// <summary>
    /// Holds one sprite per e_IconSlotKind value below Max. When the item resolves, SetShopItem
    /// shows the sprite for the item's slot and hides the rest.
    /// </summary>
    private UISprite[] m_Icon = new UISprite[(int)e_IconSlotKind.Max];
    private UISprite m_MoneyIcon;
    private UILabel m_Name;
    private UILabel m_MoneyVal;

    private UIButton m_AdsBtn;
    private UILabel m_AdsLabel;
    private UISprite m_Cooltime;
    private UILabel m_CooltimeLabel;
    private UISprite m_Alert;

    private UIButton m_BuyBtn;

    private bool m_bBtnLock;

    private UILabel m_UseTypeLabel;
    

    public DBDefine.BaseItemInfo ItemDBInfo { get; set; }

    /// <summary>
    /// SetShopItem and UpdatePrice recompute this from the price and the balance of the item's
    /// currency. OnClickBuyButton reads it to choose between buying and showing a failure.
    /// </summary>
    public bool CanBuy{ get; private set; }

    private DBDefine.ShopItemInfo m_Info;
    public DBDefine.ShopItemInfo DBInfo
    {
        get { return m_Info; }
    }

    /// <summary>
    /// Set to None in Awake and OnClear. The grid's GetInUseExComboItem searches for rows whose
    /// state is InUse.
    /// </summary>
    public ShopDefine.e_ExComboState ExComboState { get; private set; }
    /// <summary>
    /// Compares against the stored entry's kind, so SetShopItem must have run first.
    /// </summary>
    public bool IsShopKind(ShopDefine.e_ShopKind eKind) { return (int)eKind == m_Info.iKind; }
    public int ixExSlot { get; private set; }

    /// <summary>
    /// Maps EX_SKILL_1 through EX_SKILL_5 to slots 2 through 6. Any other type leaves ixExSlot at
    /// its previous value, which starts at 0.
    /// </summary>
    private void UpdateExSlot(int SlotType)
    {
        switch (SlotType)
        {
            case (int)ShopDefine.e_ExCombo_SlotType.EX_SKILL_1:  ixExSlot = 2; break;
            case (int)ShopDefine.e_ExCombo_SlotType.EX_SKILL_2:  ixExSlot = 3; break;
            case (int)ShopDefine.e_ExCombo_SlotType.EX_SKILL_3:  ixExSlot = 4; break;
            case (int)ShopDefine.e_ExCombo_SlotType.EX_SKILL_4:  ixExSlot = 5; break;
            case (int)ShopDefine.e_ExCombo_SlotType.EX_SKILL_5:  ixExSlot = 6; break;
        }
    }

    /// <summary>
    /// Copies the combo id and slot from the misc table entry of the current item. When the lookup
    /// fails, both properties keep their old values.
    /// </summary>
    private void SetOwnedInfo()
    {
        DBDefine.MiscItemInfo Info = Singleton<TableManager>.Instance.GetMiscItemInfo(m_Info.iItemIndex);
        if (Info == null)
            return;

        ixExCombo = Info.iComboId;
        UpdateExSlot(Info.iType);
        
    }

    public int ixExCombo { get; private set; }

    /// <summary>
    /// Caches child widgets by their names, so renaming a child in the prefab breaks these lookups.
    /// The EventDelegate targets are method names given as strings, so renaming OnClick_UnityAds or
    /// OnClickBuyButton disconnects the buttons.
    /// </summary>
    private void Awake()
    {
        m_Select = Helper.GetFindChildComponent<UISprite>(transform, "Select");
        // The select sprite's starting color is kept as the unselected color.
        m_NonSelectColor = m_Select.color;

        m_IconBG = Helper.GetFindChildComponent<UISprite>(transform, "IconBG");
        m_IconBGBtn = m_IconBG.gameObject.GetComponent<UIButton>();
        m_IconBGCol = m_IconBG.gameObject.GetComponent<BoxCollider>();
        // The icon background collider starts disabled. Only Equipment rows turn it back on in
        // SetShopItem.
        EnableIconButton(false);

        for (int i = 0; i < (int)e_IconSlotKind.Max; ++i)
        {
            // Looks up Icon0, Icon1 and so on by index, so the prefab needs one such child for
            // each slot kind below Max.
            m_Icon[i] = Helper.GetFindChildComponent<UISprite>(transform, Helper.GetAppendString("Icon{0}", i));
            m_Icon[i].spriteName = string.Empty;
        }

        m_Name = Helper.GetFindChildComponent<UILabel>(transform, "Name");

        m_AdsBtn = Helper.GetFindChildComponent<UIButton>(transform, "AdsBtn");
        m_AdsLabel = Helper.GetFindChildComponent<UILabel>(m_AdsBtn.transform, "Label");
        m_AdsLabel.text = Helper.GetUIString("Ads_ViewButton");

        m_Alert = Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Alert");
        m_Alert.gameObject.SetActive(false);

        EventDelegate onClickAd = new EventDelegate(this, "OnClick_UnityAds");
        EventDelegate.Set(m_AdsBtn.onClick, onClickAd);

        m_Cooltime = Helper.GetFindChildComponent<UISprite>(m_AdsBtn.transform, "Cooltime");
        m_CooltimeLabel = Helper.GetFindChildComponent<UILabel>(m_Cooltime.transform, "Label");

        UISprite spr = GetComponent<UISprite>();
        spr.depth = 1;

        m_UseTypeLabel = Helper.GetFindChildComponent<UILabel>(transform, "UseLabel");
        m_UseTypeLabel.text = string.Empty;

        m_BuyBtn = Helper.GetFindChildComponent<UIButton>(transform, "BuyBtn");
        m_MoneyIcon = Helper.GetFindChildComponent<UISprite>(m_BuyBtn.transform, "MoneyIcon");
        m_MoneyVal = Helper.GetFindChildComponent<UILabel>(m_BuyBtn.transform, "Value");

        CanBuy = false;
        
        ExComboState = ShopDefine.e_ExComboState.None;

        //미리 버튼 이벤트 지정
        EventDelegate onClickBuy = new EventDelegate(this, "OnClickBuyButton");
        EventDelegate.Set(m_BuyBtn.onClick, onClickBuy);       
    }

    private void SetInfoButtonMode(UIButton Btn )
    {
        Btn.gameObject.SetActive(true);
    }

    /// <summary>
    /// A positive value shows the ad button and hides the buy button; zero or less does the
    /// reverse. The same value is the key passed to GetRemainTime. The remaining time is divided by
    /// 60 and truncated, e.g. 150 gives 2.
    /// </summary>
    private void ShowAdsBtn(int iShow)
    {
        m_AdsBtn.gameObject.SetActive( iShow > 0 ? true : false);
        m_BuyBtn.gameObject.SetActive( iShow <= 0 ? true : false);


        if (iShow > 0)
        {
            int Min = (int)Singleton<AdRewardInfo>.Instance.GetRemainTime(iShow) / 60;
            // When no time remains, the cooldown overlay is hidden and the ad button works again.
            if (Singleton<AdRewardInfo>.Instance.GetRemainTime(iShow) > 0.0f)
            {
                EnableAdsCoolTime(true);
                SetAdsCoolTime(Min, Singleton<AdRewardInfo>.Instance.GetRemainTime(iShow));
            }
            else
            {
                EnableAdsCoolTime(false);
            }
        }
    }

    /// <summary>
    /// Fills the row from a shop table entry. If the item lookup fails, the name stays empty, the
    /// price shows "0" and CanBuy is false.
    /// </summary>
    public void SetShopItem(DBDefine.ShopItemInfo Info)
    {
        // Stored first because later steps read it, and so do UpdatePrice, OnClickBuyButton and
        // GetBillingId.
        m_Info = Info;

        // Stays true when the table lookup fails or the kind is Combo. In that case the icons keep
        // their old state and the price text is forced to "0".
        bool bHideItem = true;
        int moneytype = 0;
        string IconStr = string.Empty;
        string NameStr = string.Empty;
        int SlotIndex = 0;

        // Each kind picks a table. Equipment uses the item table, Misc and Money use the misc
        // table, and Combo loads nothing and leaves ItemDBInfo as it was. Only Equipment enables
        // the icon button, and only Misc can show the ad button.
        switch ((ShopDefine.e_ShopKind)Info.iKind)
        {
            case ShopDefine.e_ShopKind.Equipment://장비상품일 경우
                ItemDBInfo = Singleton<TableManager>.Instance.GetItemInfo(Info.iItemIndex);
                if (ItemDBInfo != null)
                {
                    SlotIndex = (int)GetIconSlotKind(ItemDBInfo.iKind, ItemDBInfo.iType);
                    bHideItem = false;
                    IconStr = ItemDBInfo.sSIcon;
                    NameStr = Helper.GetAppendString("{0}", Singleton<TableManager>.Instance.GetStringInfo(ItemDBInfo.iName));
                    moneytype = ItemDBInfo.iBuyCurrency;
                }

                EnableIconButton(true);
                SetInfoButtonMode(m_IconBGBtn);
                ShowAdsBtn(0);
                break;
            case ShopDefine.e_ShopKind.Misc://기타아이템
                DBDefine.MiscItemInfo misc_info = Singleton<TableManager>.Instance.GetMiscItemInfo(Info.iItemIndex);
                ItemDBInfo = misc_info;
                if (misc_info != null)
                {
                    bHideItem = false;
                    SlotIndex = (int)GetIconSlotKind(ItemDBInfo.iKind, ItemDBInfo.iType);
                    IconStr = ItemDBInfo.sSIcon;
                    moneytype = ItemDBInfo.iBuyCurrency;
                    NameStr = Helper.GetAppendString("{0}", Singleton<TableManager>.Instance.GetStringInfo(ItemDBInfo.iName));
                }

                ShowAdsBtn(Info.iAdsView);
                EnableIconButton(false);
                break;
            case ShopDefine.e_ShopKind.Combo://탬플릿 아이템
                break;
            case ShopDefine.e_ShopKind.Money:
                ItemDBInfo = Singleton<TableManager>.Instance.GetMiscItemInfo(Info.iItemIndex);
                if (ItemDBInfo != null)
                {
                    bHideItem = false;
                    SlotIndex = (int)GetIconSlotKind(ItemDBInfo.iKind, ItemDBInfo.iType);
                    IconStr = ItemDBInfo.sSIcon;
                    moneytype = ItemDBInfo.iBuyCurrency;
                    NameStr = Helper.GetAppendString("{0}", Singleton<TableManager>.Instance.GetStringInfo(ItemDBInfo.iName));
                }

                ShowAdsBtn(0);
                EnableIconButton(false);
                break;
        }

        // Hero-specific entries get a label built from the Shop_UseType format. Entries open to
        // any hero get an empty label.
        switch (m_Info.iUseType)
        {
            case (int)eUseHeroType.POWERSEEKER: m_UseTypeLabel.text = Helper.GetAppendString(Helper.GetUIString("Shop_UseType"), "Lexi"); break;
            case (int)eUseHeroType.ICEMAGE: m_UseTypeLabel.text = Helper.GetAppendString(Helper.GetUIString("Shop_UseType"), "Sherin"); break;
            default: m_UseTypeLabel.text = string.Empty; break;
        }

        // CanBuy stays false when the money type matches none of these cases.
        CanBuy = false;
        // Prices use group separators, e.g. 12500 becomes "12,500" under an English culture. For
        // Currency, the price text comes from the string table, keyed by the shop entry's own
        // index, and the row is always buyable.
        ItemDefine.e_MoneyType MoneyType = ItemHelper.GetMoneyType(moneytype);
        switch( MoneyType )
        {
            case ItemDefine.e_MoneyType.Gold:
                m_MoneyIcon.spriteName = "Iocn_gold_normal";
                m_MoneyVal.text = Info.iBuyPrice.ToString("#,##0");
                CanBuy = ( Info.iBuyPrice <= Singleton<MyAccount>.Instance.Money_Gold );
                break;
            case ItemDefine.e_MoneyType.PsyPowder:
                m_MoneyIcon.spriteName = "Iocn_powder_normal";
                m_MoneyVal.text = Info.iBuyPrice.ToString("#,##0");
                CanBuy = ( Info.iBuyPrice <= Singleton<MyAccount>.Instance.Money_Powder );
                break;
            case ItemDefine.e_MoneyType.PsyEssence:
                m_MoneyIcon.spriteName = "iocn_essence_normal";
                m_MoneyVal.text = Info.iBuyPrice.ToString("#,##0");
                CanBuy = ( Info.iBuyPrice <= Singleton<MyAccount>.Instance.Money_Essence );
                break;
            case ItemDefine.e_MoneyType.Diamond:
                m_MoneyIcon.spriteName = "Iocn_cristal_normal";
                m_MoneyVal.text = Info.iBuyPrice.ToString("#,##0");
                CanBuy = ( Info.iBuyPrice <= Singleton<MyAccount>.Instance.Cash );
                break;
            case ItemDefine.e_MoneyType.Currency:
                m_MoneyIcon.spriteName = string.Empty;
                string Val = Singleton<TableManager>.Instance.GetStringInfo(m_Info.iIndex);
                m_MoneyVal.text = Helper.GetAppendString("{0}", Val);
                CanBuy = true;
                break;
        }

        // A red price with a disabled buy button marks a row the player cannot afford. UpdatePrice
        // repeats this after balances change.
        if (CanBuy)
        {
            m_MoneyVal.color = Color.white;
            m_BuyBtn.isEnabled = true;
        }
        else
        {
            m_MoneyVal.color = Color.red;
            m_BuyBtn.isEnabled = false;
        }

        if( !bHideItem )
        {
            // The name is written in both branches, but only a resolved item touches the icons.
            m_Icon[SlotIndex].spriteName = IconStr;
            m_Icon[SlotIndex].gameObject.SetActive( true );
            for( int i = 0; i < (int)e_IconSlotKind.Max; ++i ){
                if( i != SlotIndex ){
                    m_Icon[i].gameObject.SetActive( false );
                }
            }

            m_Name.text = NameStr;
        }
        else
        {
            m_Name.text = NameStr;
            // Overrides the price text written above, so an unresolved entry always shows 0.
            m_MoneyVal.text = "0";
        }
    }

    /// <summary>
    /// Returns the item's display name, or an empty string when no entry is stored or the lookup
    /// fails. As a side effect it reloads ItemDBInfo. Unlike SetShopItem, it resolves Combo entries
    /// through the misc table.
    /// </summary>
    public string GetBuyItemName()
    {
        string iStrIndex = string.Empty;

        if (m_Info == null)
            return iStrIndex;

        switch ((ShopDefine.e_ShopKind)m_Info.iKind)
        {
            case ShopDefine.e_ShopKind.Equipment://장비상품일 경우
                ItemDBInfo = Singleton<TableManager>.Instance.GetItemInfo(m_Info.iItemIndex);
                if( ItemDBInfo != null ){
                    iStrIndex = Helper.GetAppendString("{0}", Singleton<TableManager>.Instance.GetStringInfo(ItemDBInfo.iName));
                }
                break;
            case ShopDefine.e_ShopKind.Misc://기타아이템
            case ShopDefine.e_ShopKind.Combo://탬플릿 아이템
            case ShopDefine.e_ShopKind.Money:
                ItemDBInfo = Singleton<TableManager>.Instance.GetMiscItemInfo(m_Info.iItemIndex);
                if (ItemDBInfo != null)
                {
                    iStrIndex = Helper.GetAppendString("{0}", Singleton<TableManager>.Instance.GetStringInfo(ItemDBInfo.iName));
                }
                break;
        }

        return iStrIndex;
    }

    #region 선택처리
    /// <summary>
    /// Selecting passes this row's shop index and the row itself to the shop menu, then refreshes
    /// the menu's buy mode. Deselecting resets them to 0 and null. Selecting before SetShopItem has
    /// stored an entry changes nothing.
    /// </summary>
    private void SelectItem( bool bSelect = true )
    {
        if (bSelect)
        {
            if (m_Info != null)
            {
                UI.ShopUI.Menu.BuyItemIndex = m_Info.iIndex;
                UI.ShopUI.Menu.SelectedItem = this;
                UI.ShopUI.Menu.SetBuyBtnMode();
            }
        }
        else
        {
            UI.ShopUI.Menu.BuyItemIndex = 0;
            UI.ShopUI.Menu.SelectedItem = null;
        }
    }
    #endregion

    #region 상점UI비활성화 처리

    /// <summary>
    /// The grid calls this when recycling the row. Only the combo state and the alert are reset;
    /// the next SetShopItem rewrites the rest of the display.
    /// </summary>
    public void OnClear()
    {
        ExComboState = ShopDefine.e_ExComboState.None;
        m_Alert.gameObject.SetActive(false);
    }
    #endregion

    #region UI버튼 처리

    #region 광고버튼
    /// <summary>
    /// An ad view value of 1 or 2 picks one of two GameManager ad calls. Any other value only plays
    /// the click sound.
    /// </summary>
    public void OnClick_UnityAds()
    {
        Singleton<SoundManager>.Instance.UIClickSound();

        if (m_Info.iAdsView == 1)
        {
            Singleton<GameManager>.Instance.ShowUnityAds(true);
        }
        else if (m_Info.iAdsView == 2)
        {
            Singleton<GameManager>.Instance.ShowAdsColony();
        }
    }

    /// <summary>
    /// The fill is the remaining time divided by 1200, e.g. 600 gives 0.5. The label shows whole
    /// minutes when Min is positive and seconds otherwise: 45.6 shows "46s" and 0.42 shows "0.4s".
    /// </summary>
    public void SetAdsCoolTime(int Min, float fRemainTime)
    {
        m_Cooltime.fillAmount = fRemainTime / 1200;

        if( Min > 0 ){
            m_CooltimeLabel.text = Helper.GetAppendString("{0}m", Min);
        }
        else{
            if (fRemainTime >= 1.0f)
            {
                m_CooltimeLabel.text = Helper.GetAppendString("{0}s", fRemainTime.ToString("0"));
            }
            else
            {
                m_CooltimeLabel.text = Helper.GetAppendString("{0}s", fRemainTime.ToString("0.0"));
            }
        }
    }

    /// <summary>
    /// While a cooldown runs, the button component is disabled and its label and alert are hidden.
    /// Ending the cooldown resets the fill to zero and hides the overlay.
    /// </summary>
    public void EnableAdsCoolTime(bool bEnable)
    {
        m_AdsBtn.enabled = !bEnable;
        m_AdsLabel.gameObject.SetActive(!bEnable);
        m_Alert.gameObject.SetActive(!bEnable);
        if (bEnable)
        {
            m_Cooltime.gameObject.SetActive(true);
        }
        else
        {
            m_Cooltime.fillAmount = 0.0f;
            m_Cooltime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The alert shows only when neither the Gold nor the Powder ad reward is still cooling down.
    /// </summary>
    public void UpdateAlert()
    {
        if (Singleton<AdRewardInfo>.Instance.GetRemainTime(AdRewardInfo.e_Type.Gold) > 0.0f || Singleton<AdRewardInfo>.Instance.GetRemainTime(AdRewardInfo.e_Type.Powder) > 0.0f)
        {
            m_Alert.gameObject.SetActive(false);
        }
        else
        {
            m_Alert.gameObject.SetActive(true);
        }
    }
    #endregion
    #endregion

    /// <summary>
    /// Weapon, Armor, Accessory and ExCombo map straight to their slots. For Etc the type decides:
    /// 1, 6 and 11 give Buff, 3, 5 and 10 give Money, and any other type gives Misc. Any other kind
    /// returns Max.
    /// </summary>
    public e_IconSlotKind GetIconSlotKind(int Kind, int Type)
    {
        e_IconSlotKind iSlot = e_IconSlotKind.Max;

        switch ((ItemDefine.e_ItemKind)Kind)
        {
            case ItemDefine.e_ItemKind.Weapon:
                return e_IconSlotKind.Weapon;
            case ItemDefine.e_ItemKind.Armor:
                return e_IconSlotKind.Armor;
            case ItemDefine.e_ItemKind.Accessory:
                return e_IconSlotKind.Accessory;
            case ItemDefine.e_ItemKind.Etc:
                switch (Type)
                {
                    case 1:
                        return e_IconSlotKind.Buff;
                    case 3:
                    case 5:
                        return e_IconSlotKind.Money;
                    case 10:
                        return e_IconSlotKind.Money;
                    case 6:
                        return e_IconSlotKind.Buff;
                    case 11:
                        return e_IconSlotKind.Buff;
                    default:
                        return e_IconSlotKind.Misc;
                }
            case ItemDefine.e_ItemKind.ExCombo:
                return e_IconSlotKind.Combo;
        }

        return iSlot;
    }

    /// <summary>
    /// Rechecks affordability after balances change; like SetShopItem it recolors the price
    /// and sets the buy button's enabled state. ItemDBInfo must already be set.
    /// </summary>
    public void UpdatePrice()
    {
        // Reads the currency from the cached ItemDBInfo instead of querying the table again, and
        // leaves the price text and icon unchanged. A money type outside these cases keeps the
        // previous CanBuy.
        int iBuyCurrency = ItemDBInfo.iBuyCurrency;
        ItemDefine.e_MoneyType MoneyType = ItemHelper.GetMoneyType(iBuyCurrency);
        switch (MoneyType)
        {
            case ItemDefine.e_MoneyType.Gold:
                CanBuy = (m_Info.iBuyPrice <= Singleton<MyAccount>.Instance.Money_Gold);
                break;
            case ItemDefine.e_MoneyType.PsyPowder:
                CanBuy = (m_Info.iBuyPrice <= Singleton<MyAccount>.Instance.Money_Powder);
                break;
            case ItemDefine.e_MoneyType.PsyEssence:
                CanBuy = (m_Info.iBuyPrice <= Singleton<MyAccount>.Instance.Money_Essence);
                break;
            case ItemDefine.e_MoneyType.Diamond:
                CanBuy = (m_Info.iBuyPrice <= Singleton<MyAccount>.Instance.Cash);
                break;
            case ItemDefine.e_MoneyType.Currency:
                CanBuy = true;
                break;
        }

        if (CanBuy)
        {
            m_MoneyVal.color = Color.white;
        }
        else
        {
            m_MoneyVal.color = Color.red;
        }
        m_BuyBtn.isEnabled = CanBuy;
    }

    #region 구매 처리
    public void OnClickBuyButton()
    {
        Singleton<SoundManager>.Instance.UIClickSound3();

        // An entry index of 0 is treated as no product and ignored once the click sound has
        // played.
        if (m_Info.iIndex == 0)
        {
            return;
        }

        //구매타입에 따라 체크 하여 구매 이벤트
        string CashItemID = GetBillingId(); //캐시 타입이 캐시 상품 인덱스 있으므로 isEmpty 가 아니면 캐시상품임
        // A billing id sends the purchase to in-app billing without consulting CanBuy.
        if (!string.IsNullOrEmpty(CashItemID))
        {
            Singleton<InAppBillingManager>.Instance.BuyInappItem(CashItemID);
            return;
        }
        else
        {
            if ( CanBuy )
            {
                // Misc items other than kind 4 with type 11 open the multi-buy panel, which
                // receives this row. Every other affordable item is bought one unit at a time.
                if (IsShopKind(ShopDefine.e_ShopKind.Misc))
                {
                    if (ItemDBInfo.iKind == 4 && ItemDBInfo.iType == 11)
                        SendBuyItem(1);
                    else
                        UI.ShopUI.MultiBuy.Show(this);
                }
                else
                {
                    SendBuyItem(1);
                }                
            }
            else
            {
                // The failure popup is keyed by the item's currency value.
                UI.ShopUI.ShowBuyFail(ItemDBInfo.iBuyCurrency);
            }
        }
    }

    /// <summary>
    /// CashItemID 가 Misc에 있는 경우에만 호출
    /// </summary>
    public string GetBillingId()
    {
        string CashIndex = string.Empty;

        // Equipment, Money and Combo entries skip this block and return an empty string.
        if (m_Info.iKind == (int)ShopDefine.e_ShopKind.Misc)
        { 
            DBDefine.MiscItemInfo misc_info = Singleton<TableManager>.Instance.GetMiscItemInfo(m_Info.iItemIndex);
            if (misc_info == null)
            {
                return CashIndex;
            }
            
            // Only misc items priced in real money (Currency) carry a billing id; every other item returns an empty
            // string.
            if( ItemHelper.GetMoneyType(misc_info.iBuyCurrency) == ItemDefine.e_MoneyType.Currency )
            {
                CashIndex = misc_info.strCashItemList;
            }
        }

        return CashIndex;
    }

    //상품을 구입합니다
    public void SendBuyItem(int ItemCount = 1)
    {
        // Records this row as the menu's SendItem, then sends the shop index and count to the
        // server.
        UI.ShopUI.Menu.SendItem = this;
        Singleton<NetworkManager>.Instance.Send_BuyItem(m_Info.iIndex, ItemCount);
    }

    #endregion


    #region 상점 Enemy버튼 처리
    private void EnableIconButton( bool bEnable = true )
    {
        // Only the collider is toggled, so the icon stays visible but stops receiving clicks when
        // disabled.
        m_IconBGCol.enabled = bEnable;
    }
    #endregion
}
