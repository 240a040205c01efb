/*
 * Shows an item-detail popup: the labels for five option rows and six set rows are found once,
 * blanked, then reset whenever SetDetailInfo is given an equipment item. Showing the panel
 * registers it with the UIPopupManager singleton, and Close and OnClick go back through that
 * manager, while Execute deactivates the object directly. Item, variation, stat and buff-option
 * data all come from TableManager lookups.
 */
using UnityEngine;
using ItemDefine;
using DBDefine;

public class Character_ItemDetail : MonoBehaviour, IEscProcessor
{
    private static int MaxOptionInfo;
    private static int MaxSetInfo;

    DetailInfo[] m_OptionInfo = new DetailInfo[5];
    DetailInfo[] m_SetInfo = new DetailInfo[6];

    public Character_ItemDetail() { Debug.Log("Character_ItemDetail 생성자"); }

    void Awake()
    {
        InitLabels();
        // GameObject.Find only finds active objects, so InitLabels must run while this object is
        // still active, before it is hidden here.
        gameObject.SetActive(false); // 자식들에 대한 초기화가 끝난 다음 합니다.
    }

    public void InitLabels()
    {
        Transform ThisTransform = transform;
        UILabel Basic = Helper.GetFindChildrenComponent<UILabel>(ThisTransform, "Basic");
        UILabel AddInfo = Helper.GetFindChildrenComponent<UILabel>(ThisTransform, "Additional");

        // Option rows are looked up only among the direct children of the "Additional" label,
        // using the names StatLabelN, StatN and MaxStatN for N from 0 to 4.
        AddInfo.text = Helper.GetUIString("Item_Option");

        for (int i = 0; i < 5; ++i)
        {
            m_OptionInfo[i].m_Label = Helper.GetFindChildComponent<UILabel>(AddInfo.transform, Helper.GetAppendString("StatLabel{0}", i));
            m_OptionInfo[i].m_Value = Helper.GetFindChildComponent<UILabel>(AddInfo.transform, Helper.GetAppendString("Stat{0}", i));
            m_OptionInfo[i].m_MaxVal = Helper.GetFindChildComponent<UILabel>(AddInfo.transform, Helper.GetAppendString("MaxStat{0}", i));
        }

        // GameObject.Find searches the whole scene by name, not just the children of this panel.
        GameObject SetInfo = GameObject.Find("Set");
        SetInfo.GetComponent<UILabel>().text = Helper.GetUIString("Item_Set");

        for (int i = 0; i < 6; ++i)
        {
            m_SetInfo[i].m_Label = Helper.GetFindChildComponent<UILabel>(SetInfo.transform, Helper.GetAppendString("StatLabel{0}", i));
            m_SetInfo[i].m_MaxVal = Helper.GetFindChildComponent<UILabel>(SetInfo.transform, Helper.GetAppendString("Stat{0}", i));
            m_SetInfo[i].m_Value = Helper.GetFindChildComponent<UILabel>(SetInfo.transform, Helper.GetAppendString("MaxStat{0}", i));
        }

        ClearAllStats();
    }

    public void ClearAllStats()
    {
        for (int i = 0; i < 5; ++i)
        {
            m_OptionInfo[i].m_Label.text = string.Empty;
            m_OptionInfo[i].m_Value.text = string.Empty;
            m_OptionInfo[i].m_MaxVal.text = string.Empty;
        }
        for (int i = 0; i < 6; ++i)
        {
            m_SetInfo[i].m_Label.text = string.Empty;
            // Set rows start with "/" in this label rather than an empty string.
            m_SetInfo[i].m_MaxVal.text = "/";
            m_SetInfo[i].m_Value.text = string.Empty;
        }
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    public void SetDetailInfo(ItemDefine.Equip EquipItem)
    {
        // The popup is pushed only when the panel is turned on, so calling this again while it is
        // showing refreshes the content without pushing a second time.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            Singleton<UIPopupManager>.Instance.PushPopupUI(this);
        }

        ClearAllStats();

        CommonItemInfo ItemInfo = Singleton<TableManager>.Instance.GetItemInfo(EquipItem.TableIndex);
        ItemVarInfo varInfo = Singleton<TableManager>.Instance.GetItemVarInfo(ItemInfo.iItemVarIdx);
        StatsVarInfo StatInfo = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(ItemInfo.iIndex));

        // [기본값(주스탯)]
        ItemBaseStats tempBaseStats;
        EquipItem.CalcFirstStatsMax(ItemInfo, varInfo, out tempBaseStats);

        // [기본값(보조스탯)]
        switch (EquipItem.StatType)
        {
            case e_ItemStatType.Weapon:
                // The `as` cast gives null if the item is not an EquipWeapon, which skips the
                // block.
                ItemDefine.EquipWeapon weaponfirstData = EquipItem as ItemDefine.EquipWeapon;
                if (weaponfirstData != null)
                {
                    // 물공
                    float PhysicalAtk = tempBaseStats.Str * tempBaseStats.Dex * StatInfo.fAtkUpvar;
                    // For example, Str 10, Dex 3 and fAtkUpvar 1.25 give 37.5, which floors to 37.
                    int minPAtk = Mathf.FloorToInt(PhysicalAtk);

                    // 물공
                    PhysicalAtk = tempBaseStats.Str * tempBaseStats.Dex * StatInfo.fAtkDownvar;
                    int maxPAtk = Mathf.FloorToInt(PhysicalAtk);

                    // 크확
                    PhysicalAtk = tempBaseStats.Luc * StatInfo.fCrivar;
                    // For example, Luc 7 with fCrivar 0.5 gives 3.5, which floors to 3.
                    int con = Mathf.FloorToInt(PhysicalAtk);
                }
                break;
        }

        // [옵션값]
        DBDefine.BuffOptionInfo optionInfo = null;
        // An index of 0 means there is no buff option, so the lookup is skipped and optionInfo
        // stays null.
        if (EquipItem.Option.BuffOptionIndex != 0)
        {
            optionInfo = Singleton<TableManager>.Instance.GetBuffOption(EquipItem.Option.BuffOptionIndex);
        }
    }

    private void _Close()
    {
        gameObject.SetActive(false);
    }
    public void Close()
    {
        // Closing goes through the popup manager instead of deactivating the object here.
        Singleton<UIPopupManager>.Instance.Close(this);
    }
    public void OnClick()
    {
        Singleton<UIPopupManager>.Instance.Close(this);
    }

    public void Execute()
    {
        // Deactivates the object directly without calling the popup manager.
        _Close();
    }
}
