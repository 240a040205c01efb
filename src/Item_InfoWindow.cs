/*
 * Pop-up that compares an item with the item currently equipped in the same part. It uses two
 * Character_ItemInfo_UI panels, typed in Awake as Equiped and InInven.
 */
using UnityEngine;

public class Item_InfoWindow : MonoBehaviour, IEscProcessor
{
    public enum e_ItemInfoUIType
    {
        Equiped,
        InInven,
        Unequip,
    }

    private Character_ItemInfo_UI m_EquipInfo;
    private Character_ItemInfo_UI m_ItemInfo;

    public Character_ItemInfo_UI EquipInfo
    {
        get { return m_EquipInfo; }
    }

    public Character_ItemInfo_UI ItemInfo
    {
        get { return m_ItemInfo; }
    }

    public ReinforceComplete CompleteNowDlg { get; private set; }     //- 강화 즉시 완료창

	
	void Awake()
    {
        m_EquipInfo = Helper.GetFindChildComponent<Character_ItemInfo_UI>(this.transform, "EquipInfo");
        m_EquipInfo.InfoType = e_ItemInfoUIType.Equiped;
        m_ItemInfo = Helper.GetFindChildComponent<Character_ItemInfo_UI>(this.transform, "ItemInfo");
        m_ItemInfo.InfoType = e_ItemInfoUIType.InInven;
        
		Transform trTitle = transform.FindChild("TitleImg");
        UILabel title = Helper.GetFindChildComponent<UILabel>(trTitle, "Caption");
        title.text = Helper.GetUIString("Item_Info");

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing if the window is already open. The selection is compared by reference with the
    /// current character's equipped item in the same part, so the second panel knows whether it
    /// shows the worn item. The first panel always shows the equipped one.
    /// </summary>
    public void PopUpUI(ItemDefine.Equip SelectItem)
    {
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);

        Singleton<UIPopupManager>.Instance.PushPopupUI(this);

        ItemDefine.Equip EquipitemPart = Singleton<MyCharacter>.Instance.CurrentCharInfo.EquipItem[(int)SelectItem.EquipType];

        bool bCurrentEquip = false;
        if (SelectItem == EquipitemPart)
        {
            bCurrentEquip = true;
        }

        m_EquipInfo.SetItemInfo(EquipitemPart, true, false);
        m_ItemInfo.SetItemInfo(SelectItem, bCurrentEquip, true);
    }

    public void OnClickClose()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
		Singleton<UIPopupManager>.Instance.Close(this);
    }

    /// <summary>
    /// Reached through Execute after the popup manager closes the window. It also closes the item
    /// panel and the shared complete-now dialog before hiding.
    /// </summary>
    private void Close()
    {
        m_ItemInfo.Close();
		UI.CompleteNowDlg.Close();
        gameObject.SetActive(false);
    }
    
    #region //- IEscProcessor 구현
    public void Execute()
    {
        Close();
    }
	#endregion
}
