/*
 * Shows a character's eight equipment slots as NGUI toggle icons and turns a toggle selection into
 * an inventory filter. Awake binds one Character_EquipIcon per eEquipItemUI value by child name,
 * so the array index order must match that enum. SetEquipInfo fills every slot from a character
 * and rewires each toggle to OnInvenTabChange. OnInvenTabChange records SelectedPart and asks
 * UI.EquipInven to list items for that part. The other public methods turn an item's EquipType
 * into a slot index through ToEquipItemUI and pass one update to that slot's icon.
 */
using UnityEngine;

public class Character_Equip_UI : MonoBehaviour
{
    /// <summary>
    /// Display order of the slot icons; each value is an index into EquipItemUIs, and Max is both
    /// the count and the result for an unmapped part.
    /// </summary>
    public enum eEquipItemUI
    {
        Weapon,   // 무기
        Amulet,    // 악세사리
        Ring,	// 반지
        Armor0,	// 모자
        Armor1,	// 장갑
        Armor2,	// 갑옷
        Armor3,	// 하의
        Armor4,      // 신발
        Max
    }

    public ItemDefine.e_EquipPartType   SelectedPart;
    private static int MaxEquipItem = 8;
    private Character_EquipIcon[]      EquipItemUIs = new Character_EquipIcon[ MaxEquipItem ];

    void Awake()
    {
        // These child names are looked up in the same order as eEquipItemUI, so itemNames[i] lands
        // at the index that enum value names.
        string[] itemNames = new string[] { "Weapon", "Amulet", "Ring", "Armor0", "Armor1", "Armor2", "Armor3", "Armor4" };

        for( int i = 0; i < MaxEquipItem; ++i )
        {
            EquipItemUIs[ i ] = Helper.GetFindChildrenComponent<Character_EquipIcon>( transform, itemNames[i] );
        }

        SelectedPart = ItemDefine.e_EquipPartType.Weapon;
    }

	void Start()
    {
	}    

    public void SetEquipInfo( ObjectDefine.BaseCharacterInfo CharInfo )
    {
        for( int i = 0; i < MaxEquipItem; ++i )
        {
            // The loop index doubles as the part value: it picks this part's toggle here and is
            // stored as the toggle's first callback argument.
            ItemDefine.e_EquipPartType equipSlot = (ItemDefine.e_EquipPartType)i;
            int UI_Idx = (int)ToEquipItemUI( equipSlot );
            UIToggle radioBtn = EquipItemUIs[ UI_Idx ].ToggleBtn;
            EventDelegate radioBtnEvent = new EventDelegate( this, "OnInvenTabChange" );
            radioBtnEvent.parameters[ 0 ].value = i;
            radioBtnEvent.parameters[ 1 ].value = radioBtn;
            // EventDelegate.Set replaces the toggle's onChange list, so calling SetEquipInfo again
            // does not stack duplicate handlers.
            EventDelegate.Set( radioBtn.onChange, radioBtnEvent );
            if( CharInfo.EquipItem[ i ] == null )
            {
                EquipItemUIs[ UI_Idx ].ClearEquipInfo();
                continue;
            }
            // The item's own EquipType picks the slot to fill, which can be a different index than
            // the toggle wired above for part i.
            UI_Idx = (int)ToEquipItemUI( CharInfo.EquipItem[ i ].EquipType );
            EquipItemUIs[ UI_Idx ].SetEquipInfo( CharInfo.EquipItem[ i ] );
        }
    }

    public void ApplyUI( ItemDefine.Equip Item )
    {
        int UI_Idx = (int)ToEquipItemUI(Item.EquipType);
        EquipItemUIs[ UI_Idx ].SetEquipInfo(Item);
    }
    
    public void UpdateGraeIcon( ItemDefine.Equip Item )
    {
        int UI_Idx = (int)ToEquipItemUI( Item.EquipType );
        // Only items in Grade mode get their grade icon redrawn; in other modes the icon stays as
        // it was.
        if( Item.Mode == ItemDefine.e_UpgradeMode.Grade )
        {
            EquipItemUIs[ UI_Idx ].UpdateGraeIcon();
        }        
    }

    public void UpdateLevel(ItemDefine.Equip Item)
    {
        int UI_Idx = (int)ToEquipItemUI(Item.EquipType);
        EquipItemUIs[ UI_Idx ].UpdateLevel(Item.Level);
    }

    public void UpdateEquipInfo()
    {
        ObjectDefine.BaseCharacterInfo CharInfo = UI.EquipInven.GetCurrentUIChar();
        // With no current character the slots keep whatever they showed before.
        if( CharInfo == null )
        {
            return;
        }

        SetEquipInfo(CharInfo);
    }

    public void ClearNewItem()
    {
        for( int i = 0; i < MaxEquipItem; ++i )
        {
            EquipItemUIs[ i ].ClearNewItem();
        }
    }

    public void ClearCompleteItem()
    {
        for (int i = 0; i < MaxEquipItem; ++i)
        {
            EquipItemUIs[i].ClearCompleteItem();
        }
    }

    public void SetNewItem(ItemDefine.e_EquipPartType EquipType, bool bSet, bool bCounting = false)
    {
        int UI_Idx = (int)ToEquipItemUI(EquipType);
        EquipItemUIs[UI_Idx].SetNewItem(bSet, bCounting);
    }

    public void SetCompleteItem(ItemDefine.Equip Item, bool bCounting = false)
    {
        int UI_Idx = (int)ToEquipItemUI(Item.EquipType);
        EquipItemUIs[UI_Idx].SetComplteItem(Item.bCompltete, bCounting);
    }

    public Character_Equip_UI.eEquipItemUI ToEquipItemUI(ItemDefine.e_EquipPartType EquipType)
    {
        switch( EquipType )
        {
            case ItemDefine.e_EquipPartType.Weapon:
                return eEquipItemUI.Weapon;

            // 방어구
            case ItemDefine.e_EquipPartType.Head:
                return eEquipItemUI.Armor0;

            case ItemDefine.e_EquipPartType.Hand:
                return eEquipItemUI.Armor1;
                       
            case ItemDefine.e_EquipPartType.Outfit:
                return eEquipItemUI.Armor2;
                           
            case ItemDefine.e_EquipPartType.Pants:
                return eEquipItemUI.Armor3;

            case ItemDefine.e_EquipPartType.Shoes:
                return eEquipItemUI.Armor4;

            case ItemDefine.e_EquipPartType.Amulet:
                return eEquipItemUI.Amulet;

            case ItemDefine.e_EquipPartType.Ring:
                return eEquipItemUI.Ring;
        }

        // Any part not listed above yields Max, which SetToggleUI's range check rejects.
        return eEquipItemUI.Max;
    }

    public void OnInvenTabChange(int iEquipType, UIToggle tglBtn)
    {
        // onChange also fires when a toggle turns off; acting only on the one turning on keeps
        // SelectedPart on the newly chosen slot.
        if (tglBtn != null && tglBtn.value)
        {
            SelectedPart = (ItemDefine.e_EquipPartType)iEquipType;
            UI.EquipInven.UpdateInvenUI(SelectedPart);
        }
    }

    public void SetToggleUI(ItemDefine.e_EquipPartType EquipPart, bool bSet = true)
    {
        int UI_Idx = (int)ToEquipItemUI(EquipPart);
        if (UI_Idx >= 0 && UI_Idx < (int)eEquipItemUI.Max)
        {
            EquipItemUIs[UI_Idx].ToggleBtn.value = bSet;
            // When this part is already the selected one, the inventory list is also refreshed
            // here directly.
            if (SelectedPart == EquipPart)
            {
                UI.EquipInven.UpdateInvenUI(EquipPart);
            }
        }
    }
}
