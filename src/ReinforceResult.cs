/*
 * Shows the result popup after an item upgrade, either as a message with a diamond cost or as a
 * detail panel for one equipment item with its level before and after and up to three stat rows.
 * Awake caches the child widgets and hides the popup. Every Show overload fills its widgets and
 * reaches Open, which activates the object and registers it with the popup manager only when it
 * was inactive. The item overload derives the previous stats from table data and sets them beside
 * the item's current stat values. Execute deactivates the object and removes the result item from
 * the inventory.
 */
using UnityEngine;
using ItemDefine;

public class ReinforceResult : MonoBehaviour, IEscProcessor
{

    UILabel m_Title;
    UILabel m_MessageLabel;
    UISprite m_SpriteLine;
    UISprite m_CashIcon;
    UILabel m_Cash;

    UISprite m_ItemSpec;
    UILabel m_MessageLabel2;
    UILabel m_ItemNameLabel;

    /// <summary>
    /// One entry per stat row, index 0 to 2; Awake fills each entry's widgets, and SetStatInfo and
    /// ClearStatInfo write them.
    /// </summary>
    ItemStatInfo[] m_ItemStats = new ItemStatInfo[3];
    /// <summary>
    /// The level row: its caption, the value before and the value after.
    /// </summary>
    UILabel m_LevelUpLabel;
    UILabel m_LevelUpValue;
    UILabel m_AfterLevelUpValue;


    // Use this for initialization
    void Awake()
    {
        m_Title = Helper.GetFindChildComponent<UILabel>(transform, "Label_Title");
        m_Title.text = Helper.GetUIString("Dialog_Result");
        m_MessageLabel = Helper.GetFindChildComponent<UILabel>(transform, "Label_Message");
        m_SpriteLine = Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Line");
        m_CashIcon = Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Cash");
        // The cash cost is always shown with the diamond icon.
        m_CashIcon.spriteName = ItemHelper.GetMoneyIconName(ItemDefine.e_MoneyType.Diamond);
        m_Cash = Helper.GetFindChildComponent<UILabel>(transform, "Label_Cash");

        m_MessageLabel2   = Helper.GetFindChildComponent<UILabel>(transform, "Label_Message2");
        m_ItemNameLabel     = Helper.GetFindChildComponent<UILabel>(transform, "Label_ItemName");
        m_ItemSpec      = Helper.GetFindChildComponent<UISprite>(transform, "ItemSpec");
        // The stat row and level widgets are searched only under the ItemSpec child.
        Transform ItemSpec = transform.FindChild("ItemSpec");
        for (int i = 0; i < 3; ++i)
        {
            string Temp = Helper.GetAppendString("PowLabel{0}", i);
            m_ItemStats[i].m_Label      = Helper.GetFindChildrenComponent<UILabel>(ItemSpec, Temp);
            Temp = Helper.GetAppendString("PowVal{0}", i);
            m_ItemStats[i].m_Value      = Helper.GetFindChildrenComponent<UILabel>(ItemSpec, Temp);
            Temp = Helper.GetAppendString("AfterPowVal{0}", i);
            m_ItemStats[i].m_AfterValue = Helper.GetFindChildrenComponent<UILabel>(ItemSpec, Temp);
            // Arrow names are numbered from 1, so row 0 uses Arrow1 and row 2 uses Arrow3, while
            // the other names use 0 to 2.
            Temp = Helper.GetAppendString("Arrow{0}", i + 1);
            m_ItemStats[i].m_Arrow      = Helper.GetFindChildrenComponent<UISprite>(ItemSpec, Temp);
        }
        m_LevelUpLabel      = Helper.GetFindChildrenComponent<UILabel>(ItemSpec, "UpLvLabel");
        m_LevelUpValue      = Helper.GetFindChildrenComponent<UILabel>(ItemSpec, "UpLvVal");
        m_AfterLevelUpValue = Helper.GetFindChildrenComponent<UILabel>(ItemSpec, "AfterUpLvVal");

        // Starting hidden lets the first Open see an inactive object and push it onto the popup
        // manager.
        gameObject.SetActive(false);
    }

    private void Open()
    {
        // A second Show while the popup is visible still refreshes the widgets but does not push
        // it onto the popup manager again.
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
            Singleton<UIPopupManager>.Instance.PushPopupUI(this);
        }   
    }


    public void Show(long CashCost, ItemDefine.e_UpgradeMode UpgradeMode)
    {
        m_SpriteLine.gameObject.SetActive(true);
        m_CashIcon.gameObject.SetActive(true);
        m_Cash.gameObject.SetActive(true);
        // Groups thousands, e.g. 1234567 becomes 1,234,567; zero prints as 0.
        m_Cash.text = CashCost.ToString("#,##0");

        // Grade mode picks Upgrade_Result2; any other mode picks Upgrade_Result1.
        if (UpgradeMode == e_UpgradeMode.Grade)
        { m_MessageLabel.text = Helper.GetUIString("Upgrade_Result2"); }
        else
        { m_MessageLabel.text = Helper.GetUIString("Upgrade_Result1"); }

        // This overload shows no item details, so the detail labels and all three stat rows are
        // blanked and ItemSpec is hidden, which also removes whatever an earlier item result left
        // there.
        m_MessageLabel2.text = string.Empty;
        m_ItemNameLabel.text = string.Empty;
        m_LevelUpLabel.text = string.Empty;
        m_LevelUpValue.text = string.Empty;
        m_AfterLevelUpValue.text = string.Empty;
        for (int i = 0; i < 3; ++i)
        {
            ClearStatInfo(i);
        }
        m_ItemSpec.gameObject.SetActive(false);

        Open();
    }

    public void Show(ItemDefine.Equip equipItem)
    {
        // The item's table row supplies its name and stat variables, and its iItemVarIdx selects
        // the ItemVar row.
        DBDefine.CommonItemInfo ItemInfo = Singleton<TableManager>.Instance.GetItemInfo(equipItem.TableIndex);
        DBDefine.ItemVarInfo    ItemVar  = Singleton<TableManager>.Instance.GetItemVarInfo(ItemInfo.iItemVarIdx);
        m_MessageLabel.text = string.Empty;

        int NowVal = 0;
        // The caption and level numbers follow OldMode, while SetItemStatInfo picks its
        // before-stats from Mode.
        if (equipItem.OldMode == e_UpgradeMode.Grade)
        {
            m_MessageLabel2.text = Helper.GetUIString("Upgrade_Result2");
            m_LevelUpLabel.text = Helper.GetUIString("Upgrade_UpgradeLv");
            // The shown pair is NowVal and NowVal + 1: Grade mode shows Grade - 1 to Grade, e.g.
            // Grade 4 gives 3 and 4.
            NowVal = equipItem.Grade - 1;
        }
        else
        {
            m_MessageLabel2.text = Helper.GetUIString("Upgrade_Result1");
            m_LevelUpLabel.text = Helper.GetUIString("Upgrade_ReinforceLv");
            // Otherwise the pair is Level - 2 to Level - 1, e.g. Level 6 gives 4 and 5.
            NowVal = equipItem.Level - 2;
        }
        
        m_ItemNameLabel.text = Singleton<TableManager>.Instance.GetStringInfo(ItemInfo.iName);
        m_LevelUpValue.text = NowVal.ToString();
        ++NowVal;
        m_AfterLevelUpValue.text = NowVal.ToString();

        SetItemStatInfo(equipItem, ItemInfo, ItemVar);

        // Show() hides the cash widgets and opens the popup; ItemSpec is activated only after
        // that, since the cost overload leaves it hidden.
        Show();

        m_ItemSpec.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fills the stat rows with the stats the item had before the upgrade, computed from table
    /// data, next to its current values read from its StatInfo.
    /// </summary>
    void SetItemStatInfo(Equip equipItem, DBDefine.CommonItemInfo DBInfo, DBDefine.ItemVarInfo ItemVar)
    {
        // For a reinforce the before-stats use enforcement Level - 1 at the current grade, e.g.
        // Level 5 gives 4; for a grade upgrade they use the grade one lower at enforcement 1, e.g.
        // Grade 3 gives grade 2.
        int EnforceVal = equipItem.Level - 1;
        int GradeVal   = equipItem.Grade;
        if (equipItem.Mode == e_UpgradeMode.Grade)
        {
            EnforceVal = 1;
            --GradeVal;
        }

        ItemDefine.ItemBaseStats before;
        // Each base stat is computed with its own stat id and the item's own range for that stat.
        before.Str      = ItemHelper.CalcFirstStats(DBInfo, ItemVar, GradeVal, EnforceVal, 1, equipItem.StrRange, true);  // 근력
        before.Dex      = ItemHelper.CalcFirstStats(DBInfo, ItemVar, GradeVal, EnforceVal, 2, equipItem.DexRange, true);  // 손재주
        before.Dur      = ItemHelper.CalcFirstStats(DBInfo, ItemVar, GradeVal, EnforceVal, 3, equipItem.DurRange, true);  // 내구력
        before.Luc      = ItemHelper.CalcFirstStats(DBInfo, ItemVar, GradeVal, EnforceVal, 4, equipItem.LucRange, true);  // 행운
        // The multiplier row is looked up by an index derived from the item's table index.
        DBDefine.StatsVarInfo StatVar = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));

        // Each case casts with as, so StatType must match the runtime subclass or the StatInfo
        // access throws; a stat type with no case leaves all three rows as they were.
        switch (equipItem.StatType)
        {
            case e_ItemStatType.Weapon:
                {
                    EquipWeapon Weapon = equipItem as EquipWeapon;
                    // Attack is multiplier × Str × Dex, floored, e.g. 0.5 × 10 × 7 = 35.0 gives
                    // 35.
                    float AtkPowerUpper  = StatVar.fAtkUpvar * before.Str * before.Dex;
                    ulong VAtkPowerUpper = (ulong)Mathf.Floor(AtkPowerUpper);
                    float AtkPowerLower  = StatVar.fAtkDownvar * before.Str * before.Dex;
                    ulong VAtkPowerLower = (ulong)Mathf.Floor(AtkPowerLower);
                    float Crirtical      = before.Luc * StatVar.fCrivar;
                    SetStatInfo(0, Helper.GetUIString("Stat_AtkUpper"), VAtkPowerUpper.ToString("#,##0"), Weapon.StatInfo.UpperAtk.ToString("#,##0"));
                    SetStatInfo(1, Helper.GetUIString("Stat_AtkLower"), VAtkPowerLower.ToString("#,##0"), Weapon.StatInfo.LowerAtk.ToString("#,##0"));
                    // The 0.00% format multiplies by 100, so a critical of 0.1234 shows as 12.34%.
                    SetStatInfo(2, Helper.GetUIString("Stat_Critical"), Crirtical.ToString("0.00%"), Weapon.StatInfo.Critical.ToString("0.00%"));
                }
                break;
            case e_ItemStatType.ArmorUpper:
                {
                    EquipArmorUpper Armor = equipItem as EquipArmorUpper;
                    // Defence scales with Dur × Luc and evasion with Dex + Luc; armour has no
                    // third row.
                    float DefUpper  = StatVar.fDefUpvar * before.Dur * before.Luc;
                    ulong VDefUpper = (ulong)Mathf.Floor(DefUpper);
                    float DefProb   = (before.Dex + before.Luc) * StatVar.fEvaupvar;

                    SetStatInfo(0, Helper.GetUIString("Stat_DefUpper"), VDefUpper.ToString("#,##0")    , Armor.StatInfo.Def.ToString("#,##0"));
                    SetStatInfo(1, Helper.GetUIString("Stat_GrdUpper"), DefProb.ToString("0.00%")      , Armor.StatInfo.DefProb.ToString("0.00%"));
                    ClearStatInfo(2);
                }
                break;
            case e_ItemStatType.ArmorLower:
                {
                    EquipArmorLower Armor = equipItem as EquipArmorLower;
                    // Same as the upper armour with the lower defence multiplier; evasion uses
                    // fEvaupvar here as well.
                    float DefLower  = StatVar.fDefDownvar * before.Dur * before.Luc;
                    ulong VDefLower = (ulong)Mathf.Floor(DefLower);
                    float DefProb   = (before.Dex + before.Luc) * StatVar.fEvaupvar;

                    SetStatInfo(0, Helper.GetUIString("Stat_DefLower"), VDefLower.ToString("#,##0")  , Armor.StatInfo.Def.ToString("#,##0"));
                    SetStatInfo(1, Helper.GetUIString("Stat_GrdLower"), DefProb.ToString("0.00%")    , Armor.StatInfo.DefProb.ToString("0.00%"));
                    ClearStatInfo(2);
                }
                break;
            case e_ItemStatType.Outfit:
                {
                    EquipOutfit Outfit = equipItem as EquipOutfit;
                    // Both defences come from the same Dur × Luc product, each with its own
                    // multiplier.
                    long UpperDef = (long)Mathf.Floor(StatVar.fDefUpvar * before.Dur * before.Luc);
                    long LowerDef = (long)Mathf.Floor(StatVar.fDefDownvar * before.Dur * before.Luc);

                    SetStatInfo(0, Helper.GetUIString("Stat_DefUpper") , UpperDef.ToString("#,##0")  , Outfit.StatInfo.UpperDef.ToString("#,##0"));
                    SetStatInfo(1, Helper.GetUIString("Stat_DefLower") , LowerDef.ToString("#,##0")  , Outfit.StatInfo.LowerDef.ToString("#,##0"));
                    ClearStatInfo(2);
                }
                break;
            case e_ItemStatType.Ring:
                {
                    EquipRing Ring = equipItem as EquipRing;
                    // HP scales with Str × Dur; both evasion rows share Dex + Luc with different
                    // multipliers.
                    long HP = (long)Mathf.Floor(StatVar.fHpvar2 * before.Str * before.Dur);
                    float UpperDefProb = (before.Dex + before.Luc) * StatVar.fEvaupvar;
                    float LowerDefProb = (before.Dex + before.Luc) * StatVar.fEvadnvar;

                    // The HP caption is a literal, not a UI string lookup.
                    SetStatInfo(0, "HP"                , HP.ToString("#,##0")               , Ring.StatInfo.HP.ToString("#,##0"));
                    SetStatInfo(1, Helper.GetUIString("Stat_GrdUpper"), UpperDefProb.ToString("0.00%")     , Ring.StatInfo.UpperDefProb.ToString("0.00%"));
                    SetStatInfo(2, Helper.GetUIString("Stat_GrdLower"), LowerDefProb.ToString("0.00%")     , Ring.StatInfo.LowerDefProb.ToString("0.00%"));
                }
                break;
            case e_ItemStatType.Amulet:
                {
                    EquipAmulet Amulet = equipItem as EquipAmulet;
                    // Attack rows use the weapon formula; the third row applies the
                    // double-critical multiplier to luck.
                    ulong AtkPowerUp = (ulong)Mathf.Floor(StatVar.fAtkUpvar * before.Str * before.Dex);
                    ulong AtkPowerDn = (ulong)Mathf.Floor(StatVar.fAtkDownvar * before.Str * before.Dex);
                    float DblCritical= before.Luc * StatVar.fDcrivar;

                    SetStatInfo(0, Helper.GetUIString("Stat_AtkUpper"), AtkPowerUp.ToString("#,##0")    , Amulet.StatInfo.UpperAtk.ToString("#,##0"));
                    SetStatInfo(1, Helper.GetUIString("Stat_AtkLower"), AtkPowerDn.ToString("#,##0")    , Amulet.StatInfo.LowerAtk.ToString("#,##0"));
                    SetStatInfo(2, Helper.GetUIString("Stat_DoubleCritical"), DblCritical.ToString("0.00%"), Amulet.StatInfo.DoubleCritical.ToString("0.00%"));
                }
                break;
        }
    }

    /// <summary>
    /// ixStat must be 0 to 2, the size of m_ItemStats; a filled row always shows its arrow.
    /// </summary>
    public void SetStatInfo(int ixStat, string Label, string Value, string AfterVal)
    {
        m_ItemStats[ixStat].m_Label.text = Label;
        m_ItemStats[ixStat].m_Value.text = Value;
        m_ItemStats[ixStat].m_AfterValue.text = AfterVal;
        m_ItemStats[ixStat].m_Arrow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Blanks the row and hides its arrow so an unused row shows nothing.
    /// </summary>
    public void ClearStatInfo(int ixStat)
    {
        m_ItemStats[ixStat].m_Label.text = string.Empty;
        m_ItemStats[ixStat].m_Value.text = string.Empty;
        m_ItemStats[ixStat].m_AfterValue.text = string.Empty;
        m_ItemStats[ixStat].m_Arrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the cash widgets but keeps whatever message and detail text are already set.
    /// </summary>
    public void Show()
    {
        m_SpriteLine.gameObject.SetActive(false);
        m_CashIcon.gameObject.SetActive(false);
        m_Cash.gameObject.SetActive(false);

        Open();
    }

    /// <summary>
    /// Deactivating lets the next Show pass Open's guard and push the popup again.
    /// </summary>
    void _Close()
    {
        Singleton<MyInventory>.Instance.RemoveResultItem();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays the click sound, then does the same as Close.
    /// </summary>
    public void OnClickOk()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        Singleton<UIPopupManager>.Instance.Close(this);
        Singleton<MyInventory>.Instance.ShowCompleteItem();
    }

    /// <summary>
    /// Asks the popup manager to close this popup, then has the inventory show the completed item.
    /// </summary>
    public void Close()
    { 
        Singleton<UIPopupManager>.Instance.Close(this);
        Singleton<MyInventory>.Instance.ShowCompleteItem();
    }

    /// <summary>
    /// The IEscProcessor entry point runs _Close directly, without the popup manager.
    /// </summary>
    public void Execute()
    {
        _Close();
    }
}
