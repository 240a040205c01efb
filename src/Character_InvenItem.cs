/*
 * Drives one inventory list row for an equipment item: its kind icon, grade icon, reinforce level,
 * up to three stat rows, up to five unlocked options, New and Complete markers, and Equip and
 * Upgrade buttons. SetInvenItem or SetEquipItem loads an item and redraws everything, while
 * RefreshInfo and the single Update methods redraw parts after the item changes. UpdateUpgradeBtn
 * picks the pending UpgradeMode, and OnClickUpgrade later acts on it by requesting item details
 * from the server. Each click handler first clears the row's New and Complete alerts through
 * OffAlert, which also updates the tab alerts in UI.EquipInven.
 */
using UnityEngine;

public class Character_InvenItem : MonoBehaviour
{
    public static UISprite SelectItem;
    /// <summary>
    /// Inventory entry the row was loaded from; null when the row shows an equipped item, which
    /// turns off the New marker and its alert handling.
    /// </summary>
    public ItemDefine.InvenItem InvenItem { get; private set; }
    public ItemDefine.Equip     EquipItem { get; private set; }
    /// <summary>
    /// True when the row shows an item the character already wears; this disables the Equip button
    /// and makes OnClickEquip do nothing beyond clearing alerts.
    /// </summary>
    private bool IsEquiped { get; set; }
    /// <summary>
    /// Action UpdateUpgradeBtn chose for an idle item, Reinforce or Grade; OnClickUpgrade reads it,
    /// and None from Awake means no action has been chosen yet.
    /// </summary>
    public ItemDefine.e_UpgradeMode UpgradeMode { get; private set; }
    private static int MaxStatInfo = 3;

    /// <summary>
    /// One icon per item kind; only the slot matching the loaded item's kind stays active.
    /// </summary>
    private UISprite[]          m_IconKind = new UISprite[ 4 ];
    private UISprite            m_GradeIcon;
    private UIButton            m_Button;
    private UISprite            m_SelectItem;

    private UILabel             m_ItemName;
    private UILabel             m_ReinforceLV;

    private UIButton            m_UpgradeBtn;
    private UILabel             m_UpgradeLabel;

    private UIButton            m_EquipBtn;
    private UILabel             m_EquipLabel;
                             
    private UISprite            m_New;
    private UISprite            m_Complete;
    private InvenStatInfo[]     m_StatInfo = new InvenStatInfo[MaxStatInfo];
    /// <summary>
    /// One label per option slot of the item's option table, filled by DisplayOptionInfo.
    /// </summary>
    private UILabel[]            m_OptionInfo = new UILabel[5];

	// Use this for initialization
	void Awake()
    {
        Transform objs = transform;
        for (int ix = 0; ix < 4; ++ix)
        {
            m_IconKind[ix] = Helper.GetFindChildComponent<UISprite>(objs, Helper.GetAppendString("SlotImg{0}", ix));
            m_IconKind[ix].spriteName = string.Empty;
        }

        m_GradeIcon = Helper.GetFindChildComponent<UISprite>( objs, "GradeImg");
        m_GradeIcon.spriteName = string.Empty;

        m_Button = GetComponent<UIButton>();

        
        m_SelectItem = Helper.GetFindChildComponent<UISprite>(objs, "SelectItem");
        m_SelectItem.gameObject.SetActive(false);
        
        m_ReinforceLV = Helper.GetFindChildComponent<UILabel>( objs , "ReinforceLabel" );
        m_ReinforceLV.text = string.Empty;

        m_UpgradeBtn = Helper.GetFindChildComponent<UIButton>( objs , "UpgradeBtn");
        m_UpgradeLabel = Helper.GetFindChildrenComponent<UILabel>( m_UpgradeBtn.transform , "Label" );
        
        // EventDelegate.Set replaces any earlier handlers, so the Upgrade button calls only
        // OnClickUpgrade.
        EventDelegate upgradeEvent = new EventDelegate( this , "OnClickUpgrade" );
        EventDelegate.Set( m_UpgradeBtn.onClick , upgradeEvent );

        m_EquipBtn = Helper.GetFindChildComponent<UIButton>(objs, "EquipBtn");
        m_EquipLabel = Helper.GetFindChildrenComponent<UILabel>(m_EquipBtn.transform, "Label");

        m_New = Helper.GetFindChildComponent<UISprite>(objs, "Sprite_Plus");
        m_Complete = Helper.GetFindChildComponent<UISprite>(objs, "Sprite_Alert");
        // Hidden until UpdateStat shows it for an equipable item whose bCompltete flag is set.
        m_Complete.gameObject.SetActive(false);

        Transform infoObjs = objs.FindChild("Info");
        GameObject InfoObj = infoObjs.gameObject;
        m_ItemName = Helper.GetFindChildrenComponent<UILabel>( InfoObj.transform, "ItemName");
        for (int ix = 0; ix < MaxStatInfo; ++ix)
        {
            m_StatInfo[ix].m_Label = Helper.GetFindChildComponent<UILabel>(InfoObj.transform, Helper.GetAppendString("StatLabel{0}", ix));
            m_StatInfo[ix].m_Value = Helper.GetFindChildComponent<UILabel>(InfoObj.transform, Helper.GetAppendString("Stat{0}", ix));
        }

        for (int jx = 0; jx < 5; ++jx)
        {
            m_OptionInfo[jx] = Helper.GetFindChildComponent<UILabel>(InfoObj.transform, Helper.GetAppendString("Option{0}", jx));
            m_OptionInfo[jx].text = string.Empty;
        }
        // No upgrade action is chosen until UpdateUpgradeBtn runs for a loaded item.
        UpgradeMode = ItemDefine.e_UpgradeMode.None;
	}

    private void ClearOptionInfo()
    {
        for (int ix = 0; ix < 5; ++ix)
        {
            m_OptionInfo[ix].text = string.Empty;
        }
    }

    private void DisplayOptionInfo()
    {
        // Items without option data show all five option lines empty.
        if (EquipItem.Option.DBInfo == null)
        {
            ClearOptionInfo();
            return;
        }

        for( int ix = 0; ix < 5; ++ix )
        {
            int iOptionGrade = EquipItem.Option.DBInfo.iGrade[ ix ];
            if (EquipItem.Grade >= iOptionGrade && iOptionGrade > 0)
            {
                string sOption = string.Empty;
                int iOptionType = EquipItem.Option.DBInfo.Options[ix].iType;
                // Percent and constant kinds of the same stat share one UI string key; a type not
                // listed here leaves the key empty.
                switch ((ItemDefine.e_ItemOptionType)iOptionType)
                {
                    case ItemDefine.e_ItemOptionType.UpLoAtk_Percent:		//상하한 공격력 증가
                    case ItemDefine.e_ItemOptionType.UpLoAtk_Const:
                        sOption = "ItemOption_AtkUpDn";
                        break;
                    case ItemDefine.e_ItemOptionType.UpperAtk_Percent:    //공격력 상한치 증가
                    case ItemDefine.e_ItemOptionType.UpperAtk_Const:
                        sOption = "ItemOption_AtkUp";
                        break;
                    case ItemDefine.e_ItemOptionType.LowerAtk_Percent:    //공격력 하한치 증가
                    case ItemDefine.e_ItemOptionType.LowerAtk_Const:
                        sOption = "ItemOption_AtkDn";
                        break;

                    case ItemDefine.e_ItemOptionType.HP_Percent:          //HP 증가                        			
                    case ItemDefine.e_ItemOptionType.HP_Const:
                        sOption = "ItemOption_Hp";
                        break;

                    case ItemDefine.e_ItemOptionType.UpLoDef_Percent:		//상하한 방어력 증가
                    case ItemDefine.e_ItemOptionType.UpLoDef_Const:
                        sOption = "ItemOption_DefUpDn";
                        break;
                    case ItemDefine.e_ItemOptionType.UpperDef_Percent:    //방어력 상한 증가
                    case ItemDefine.e_ItemOptionType.UpperDef_Const:
                        sOption = "ItemOption_DefUp";
                        break;
                    case ItemDefine.e_ItemOptionType.LowerDef_Percent:    //방어력 하한 증가
                    case ItemDefine.e_ItemOptionType.LowerDef_Const:
                        sOption = "ItemOption_DefDn";
                        break;

                    case ItemDefine.e_ItemOptionType.UpLoGuardProb_Percent:		//상하한 방어 발동 확률 증가
                        sOption = "ItemOption_GrdUpDn";
                        break;
                    case ItemDefine.e_ItemOptionType.UpperGuardProb_Percent:    //방어 발동 확률 상한 증가
                        sOption = "ItemOption_GrdUp";
                        break;
                    case ItemDefine.e_ItemOptionType.LowerGuardProb_Percent:    //방어 발동 확률 하한 증가
                        sOption = "ItemOption_GrdDn";
                        break;
                    case ItemDefine.e_ItemOptionType.CriticalProb:
                        sOption = "ItemOption_AtkUpDn";
                        break;
                    case ItemDefine.e_ItemOptionType.DoubleCriticalProb:
                        sOption = "ItemOption_AtkUpDn";
                        break;
                    default:
                        break;
                }
                string sFormat = Helper.GetUIString(sOption); 
                // The value shows as in the item window: a percent kind's 0.05 as "5.0%", a constant's 10 as "10".
                float fValue = EquipItem.Option.DBInfo.Options[ix].fValue;
                // A type counts as a percent when its numeric value is odd or at least that of
                // UpLoGuardProb_Percent; all others print the raw float.
                bool bPercent = iOptionType % 2 == 1 || iOptionType >= (int)ItemDefine.e_ItemOptionType.UpLoGuardProb_Percent;
                // The formatted value is passed to GetAppendString with the localized option text
                // as the format.
                m_OptionInfo[ix].text = Helper.GetAppendString(sFormat, bPercent ? fValue.ToString("0.0%") : fValue.ToString());
            }
            else
            {
                // Options the item's grade has not unlocked, and unused slots, are blanked so no
                // text from an earlier item remains.
                m_OptionInfo[ix].text = string.Empty;
            }
        }
    }

    // ix 의 StatInfo를 설정합니다.
    private void SetStatInfo( int ix, string Label, string Value )
    {
        m_StatInfo[ix].m_Label.text = Label;
        m_StatInfo[ix].m_Value.text = Value;
    }

    private int GetItemKindSlot( int itemKind )
    {
        // Item kinds start at 1, so kind 1 uses icon slot 0 and kind 4 uses slot 3; a kind outside
        // 1 to 4 has no icon slot.
        return (itemKind-1);
    }

    public void UpdateGradeIcon()
    {
        // With no item loaded the grade icon keeps its current sprite.
        if( EquipItem != null )
        {
            m_GradeIcon.spriteName = Helper.GetAppendString( "Icon_Grade_{0}" , EquipItem.Grade );
        }
    }

    public void UpdateLevel( int EquipLevel )
    {
        // Level 1 is the unreinforced base and shows nothing; level 4 gives Lv 3 and shows "+3".
        int Lv = EquipLevel - 1;        
        bool bLevel = ( Lv > 0 );

        if (bLevel)
        {
            m_ReinforceLV.text = Helper.GetAppendString("+{0}", (Lv));
        }
        else
        {
            m_ReinforceLV.text = string.Empty;
        }
    }

    public void UpdateStat()
    {
        if( InvenItem != null )
        {
            // The New marker follows only the inventory entry's bNew flag, so it stays as it was
            // when InvenItem is null.
            m_New.gameObject.SetActive(InvenItem.bNew);
        }

        // Only equipable items get the Complete marker, the level text and the stat rows.
        if (EquipItem != null && EquipItem.bEquipable)
        {
            m_Complete.gameObject.SetActive(EquipItem.bCompltete);
            UpdateLevel(EquipItem.Level);

            // Each stat type casts EquipItem to its matching subclass and fills three rows; types
            // with two stats blank the third row so no text from an earlier item remains. An
            // unlisted StatType leaves the rows unchanged.
            switch (EquipItem.StatType)
            {
                case ItemDefine.e_ItemStatType.Weapon:
                    {
                        ItemDefine.EquipWeapon TempEquipItem = EquipItem as ItemDefine.EquipWeapon;

                        SetStatInfo(0, Helper.GetUIString("Stat_AtkUpper"),TempEquipItem.StatInfo.UpperAtk.ToString("#,##0"));
                        SetStatInfo(1, Helper.GetUIString("Stat_AtkLower"),TempEquipItem.StatInfo.LowerAtk.ToString("#,##0"));
                        SetStatInfo(2, Helper.GetUIString("Stat_Critical"),TempEquipItem.StatInfo.Critical.ToString("0.00%"));
                    }
                    break;
                case ItemDefine.e_ItemStatType.ArmorUpper:
                    {
                        ItemDefine.EquipArmorUpper TempEquipItem = EquipItem as ItemDefine.EquipArmorUpper;

                        SetStatInfo(0, Helper.GetUIString("Stat_DefUpper"), TempEquipItem.StatInfo.Def.ToString("#,##0"));
                        SetStatInfo(1, Helper.GetUIString("Stat_GrdUpper"), TempEquipItem.StatInfo.DefProb.ToString("0.00%"));
                        SetStatInfo(2, string.Empty, string.Empty);
                    }
                    break;
                case ItemDefine.e_ItemStatType.ArmorLower:
                    {
                        ItemDefine.EquipArmorLower TempEquipItem = EquipItem as ItemDefine.EquipArmorLower;

                        SetStatInfo(0, Helper.GetUIString("Stat_DefLower"), TempEquipItem.StatInfo.Def.ToString("#,##0"));
                        SetStatInfo(1, Helper.GetUIString("Stat_GrdLower"), TempEquipItem.StatInfo.DefProb.ToString("0.00%"));
                        SetStatInfo(2, string.Empty, string.Empty);
                    }
                    break;
                case ItemDefine.e_ItemStatType.Outfit:
                    {
                        ItemDefine.EquipOutfit TempEquipItem = EquipItem as ItemDefine.EquipOutfit;

                        SetStatInfo(0, Helper.GetUIString("Stat_DefUpper"), TempEquipItem.StatInfo.UpperDef.ToString("#,##0"));
                        SetStatInfo(1, Helper.GetUIString("Stat_DefLower"), TempEquipItem.StatInfo.LowerDef.ToString("#,##0"));
                        SetStatInfo(2, string.Empty, string.Empty);
                    }
                    break;
                case ItemDefine.e_ItemStatType.Ring:
                    {
                        ItemDefine.EquipRing TempEquipItem = EquipItem as ItemDefine.EquipRing;

                        // The Ring's first caption is the literal "HP" rather than a localized
                        // string.
                        SetStatInfo(0, "HP", TempEquipItem.StatInfo.HP.ToString("#,##0"));
                        SetStatInfo(1, Helper.GetUIString("Stat_GrdUpper"), TempEquipItem.StatInfo.UpperDefProb.ToString("0.00%"));
                        SetStatInfo(2, Helper.GetUIString("Stat_GrdLower"), TempEquipItem.StatInfo.LowerDefProb.ToString("0.00%"));
                    }
                    break;
                case ItemDefine.e_ItemStatType.Amulet:
                    {
                        ItemDefine.EquipAmulet TempEquipItem = EquipItem as ItemDefine.EquipAmulet;

                        SetStatInfo(0, Helper.GetUIString("Stat_AtkUpper"), TempEquipItem.StatInfo.UpperAtk.ToString("#,##0"));
                        SetStatInfo(1, Helper.GetUIString("Stat_AtkLower"), TempEquipItem.StatInfo.LowerAtk.ToString("#,##0"));
                        SetStatInfo(2, Helper.GetUIString("Stat_DoubleCritical"), TempEquipItem.StatInfo.DoubleCritical.ToString("0.00%"));
                    }
                    break;
            }
        }
    }

    public void RefreshInfo()
    {
        // Stats first, then the grade icon, then the upgrade button; option lines are not redrawn
        // here.
        UpdateStat();
        UpdateGradeIcon();
        UpdateUpgradeBtn();
    }

    public void UpdateUpgradeBtn()
    {
        // 1. 각성중인 아이템인지 비교한다, 각성중인 아이템은 출력 모드자체가 다름.
        if (EquipItem.Mode == ItemDefine.e_UpgradeMode.Reinforce)
        {
            // An item already in Reinforce or Grade mode only gets a progress label and an enabled
            // button, and UpgradeMode is not changed, since OnClickUpgrade opens UI.Reinforce for
            // such items without reading it.
            m_UpgradeLabel.text = Helper.GetUIString("Upgrade_OnReinforce");
            m_UpgradeBtn.isEnabled = true;
        }
        else if (EquipItem.Mode == ItemDefine.e_UpgradeMode.Grade)
        {
            m_UpgradeLabel.text = Helper.GetUIString("Upgrade_OnUpgrade");
            m_UpgradeBtn.isEnabled = true;
        }
        else if( EquipItem.Mode == ItemDefine.e_UpgradeMode.None )
        {
                // The level cap comes from the item's variable table row, which is found through
                // its item table row.
                DBDefine.CommonItemInfo DB_Item = Singleton<TableManager>.Instance.GetItemInfo(EquipItem.TableIndex);
                DBDefine.ItemVarInfo DB_Var = Singleton<TableManager>.Instance.GetItemVarInfo(DB_Item.iItemVarIdx);
                int iMaxLevel = EquipItem.GetMaxLevel( DB_Var );

                // 현재장비가 최대 레벨 미만
                bool bMaxLevel = ( EquipItem.Level < iMaxLevel );
                // Below the cap the next action is Reinforce, and at or above it Grade; for
                // example, Level 9 with a cap of 10 reinforces, while Level 10 switches to
                // grading.
                if ( bMaxLevel )
                {
                    m_UpgradeLabel.text = Helper.GetUIString("Upgrade_Reinforce");
                    m_UpgradeBtn.isEnabled = true;
                    UpgradeMode = ItemDefine.e_UpgradeMode.Reinforce;
                }
                else
                {
                // 최대 등급이냐
                    bool isMaxGrade = ( EquipItem.Grade >= EquipItem.GradeLimit );
                    // At the cap the button is disabled once Grade has reached GradeLimit, for
                    // example grade 5 with limit 5, yet UpgradeMode is still set to Grade.
                    m_UpgradeBtn.isEnabled = (!isMaxGrade);
                    m_UpgradeLabel.text = Helper.GetUIString("Upgrade_Upgrade");
                    UpgradeMode = ItemDefine.e_UpgradeMode.Grade;
                }
        }                                                     
    }

    public void SetInvenItem(ItemDefine.InvenItem Item)
    {
        // Non-equipable entries are logged and ignored, leaving the row's previous item in place.
        if (!Item.BaseInfo.bEquipable)
        {
            Debug.LogFormat("장착할 수 없는 아이템 ItemIndex:{0}", Item.BaseInfo.TableIndex);
            return;
        }
        InvenItem = Item;
        SetEquipItem(InvenItem.BaseInfo as ItemDefine.Equip );
    }

    public void SetEquipItem(ItemDefine.Equip equipItem , bool bEquiped = false )
    {
        IsEquiped = bEquiped;
        m_EquipBtn.isEnabled = !IsEquiped;
        EquipItem = equipItem;

        if (bEquiped)
        {
            // An equipped item has no inventory entry here, so its New marker is hidden and
            // OffAlert skips the New flag.
            InvenItem = null;
            m_New.gameObject.SetActive(false);
            m_EquipLabel.text = Helper.GetUIString("ExComboState_InUse");
        }
        else
        {
            m_EquipLabel.text = Helper.GetUIString("Combo_Equip");
        }

        DBDefine.CommonItemInfo DB_Data = Singleton<TableManager>.Instance.GetItemInfo( equipItem.TableIndex );
        
        // The grade icon is set here as well, so a freshly loaded item does not need a separate
        // UpdateGradeIcon call.
        m_GradeIcon.spriteName = Helper.GetAppendString( "Icon_Grade_{0}" , equipItem.Grade );

        // Only the icon for this item kind is activated and given the table's small icon; the
        // other three are hidden.
        int iShowIconSlot = GetItemKindSlot( equipItem.ItemKind );
        m_IconKind[iShowIconSlot].spriteName = DB_Data.sSIcon;
        m_IconKind[iShowIconSlot].gameObject.SetActive(true);
        for (int ix = 0; ix < 4; ++ix)
        {
            if (ix == iShowIconSlot)
            {
                continue;
            }
            m_IconKind[ix].gameObject.SetActive(false);
        }

        m_ItemName.text = Singleton<TableManager>.Instance.GetStringInfo(DB_Data.iName);
        // Name, then stats and markers, then the upgrade button, then options; UpdateUpgradeBtn
        // relies on EquipItem having been assigned above.
        UpdateStat();
        UpdateUpgradeBtn();

        DisplayOptionInfo();
    }

    private void OffAlert()
    {
        // NEW와 완성은 자동으로 사라집니다.
        if (InvenItem != null && InvenItem.bNew)
        {
            // Clearing bNew on the inventory entry and telling the tab keeps the tab's New alert
            // in step with the row.
            InvenItem.bNew = false;
            m_New.gameObject.SetActive(InvenItem.bNew);

            UI.EquipInven.AlertNewInTab(EquipItem, false);
        }
        // The Complete flag is cleared on the item itself and UI.EquipInven is told, so the tab
        // alert is updated too.
        if (EquipItem.bEquipable && EquipItem.bCompltete)
        {
            EquipItem.bCompltete = false;
            m_Complete.gameObject.SetActive(EquipItem.bCompltete);
            UI.EquipInven.AlertCombpleteInTab(EquipItem);
        }
    }

    public void OnClickItem()
    {
        Singleton<SoundManager>.Instance.UIItemClickSound();
        // Alerts are cleared before the item window opens, and the reinforce window is closed
        // afterwards.
        OffAlert();
        UI.ItemWindow.PopUpUI(EquipItem);
        UI.Reinforce.Close();
    }

    public void OnClickEquip()
    {
        // OffAlert runs before the equipped check, so clicking an equipped row still clears its
        // alerts.
        OffAlert();
        if (!IsEquiped)
        {
            Singleton<SoundManager>.Instance.UIClickSound();
            ObjectDefine.BaseCharacterInfo CharInfo = UI.EquipInven.GetCurrentUIChar();
            DBDefine.CommonItemInfo DB_Item = Singleton<TableManager>.Instance.GetItemInfo(EquipItem.TableIndex);
            DBDefine.CharacterInfo DB_Char = Singleton<TableManager>.Instance.GetCharacterInfo(CharInfo.TableIdx);
            Debug.LogFormat("CharName:{0}", Singleton<TableManager>.Instance.GetStringInfo(DB_Char.iObjectName));
            // A use type of 0 means any character may equip the item; otherwise it must equal the
            // current character's type, or a dialog refuses the equip.
            if ( DB_Item.iUseType != 0 )
            {
                if (DB_Item.iUseType != CharInfo.GetChracterType())
                {
                    UI.Panel_Dialog.SetInfo(string.Empty, Helper.GetUIString("InvaildUseType"), true);
                    return;
                }
            }

            // Online, the equip request goes to the server with this row attached; offline, the
            // character equips the item by UID into the slot for its EquipType.
            if (NetworkManager.IsConnectServer)
            {
                Singleton<NetworkManager>.Instance.Send_EquipItem(CharInfo.CharacterUID, this);
            }
            else
            {
                CharInfo.EquipSlot((int)EquipItem.EquipType, EquipItem.strUID);
            }
        }
    }

    public void OnClickUpgrade()
    {
        OffAlert();
        Singleton<SoundManager>.Instance.UIClickSound();
        // An idle item runs the action UpdateUpgradeBtn chose, and None does nothing; an item
        // already being upgraded opens the reinforce window for it.
        if (EquipItem.Mode == ItemDefine.e_UpgradeMode.None)
        {
            switch (UpgradeMode)
            {
                case ItemDefine.e_UpgradeMode.Reinforce:
                    Reinforce();
                    break;

                case ItemDefine.e_UpgradeMode.Grade:
                    Upgrade();
            break;
            }
        }
        else
        {
            UI.Reinforce.ShowItemWindow(EquipItem);
        }
    }

    public void Reinforce()
    {
        bool isNextMode = false;
        if (EquipItem != null)
        {
            // Only an idle item may start reinforcing; a null item does nothing.
            isNextMode = (EquipItem.Mode == ItemDefine.e_UpgradeMode.None);
        }
        if (isNextMode)
        {
            // The pending action is stored in UI.EquipInven.InfoState before the detail request is
            // sent, and Upgrade does the same with ReqUpgrade.
            UI.EquipInven.InfoState = e_ItemInfoState.ReqReinforce;
            Singleton<NetworkManager>.Instance.Send_DetailItem(this);
        }
    }

    public void Upgrade()
    {
        bool isNextMode = ( EquipItem.Mode == ItemDefine.e_UpgradeMode.None );
        if (isNextMode)
        {
            UI.EquipInven.InfoState = e_ItemInfoState.ReqUpgrade;                        
            Singleton<NetworkManager>.Instance.Send_DetailItem(this);
        }
    }
}
