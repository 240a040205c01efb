/*
 * Shows the equipment inventory for the current character. The equip side comes from
 * Character_Equip_UI, which owns the part tabs, and the grid lists pooled item rows for one equip
 * part at a time. Popup picks the current player, refreshes the equip panel and asks for the item
 * list: from the server when connected, or from locally built test data otherwise. UpdateInvenUI
 * rebuilds the grid by recycling every row and spawning the equipped item first, then the matching
 * inventory items. UpdateAlertTabInven recomputes the new and complete markers on every part tab.
 * Opening and closing go through UIPopupManager, with Execute doing the hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipInven_UI : MonoBehaviour, IEscProcessor
{
    public ObjectDefine.e_PlayerType CurrentPlayer { get; set; }

    public int InvenOutputType { get; set; }	

    private Character_Equip_UI      m_EquipUI;
    private UIGrid                  m_ItemGrid;
    private GameObject              m_prefabUI = null;
    private UILabel                 m_ItemCount = null;
    private UIButton                m_AutoSellBtn;
    private UILabel                 m_AutoSellLabel;
    private bool[]                  m_bFirstChange = new bool[2];

    private static int MAX_INVENITEM_PAGE;

	void Awake()
    {
        // Resolves child components, sets the title and auto-sell texts, and creates the row pool
        // before hiding the window, so the pool exists before any grid rebuild.
        m_ItemGrid = Helper.GetFindChildrenComponent<UIGrid>(transform, "NewItemGrid");
        m_EquipUI = Helper.GetFindChildrenComponent<Character_Equip_UI>(transform, "EquipBG");

        Transform trTitle = transform.FindChild("TitleImg");
        UILabel title = Helper.GetFindChildComponent<UILabel>(trTitle, "Caption");
        title.text = Helper.GetUIString("Menu_inventory");

        m_AutoSellBtn = Helper.GetFindChildComponent<UIButton>(transform, "AutoSellBtn");
        m_AutoSellLabel = Helper.GetFindChildComponent<UILabel>(m_AutoSellBtn.transform, "Label");
        m_AutoSellLabel.text = Helper.GetUIString("Title_AutoSell");
        
        // The InvenItem child serves as the template that the GUI pool spawns rows from.
        m_prefabUI = transform.FindChild("InvenItem").gameObject;

        InitInvenUIPool();
        
        gameObject.SetActive(false);

        // The item count label is looked up under the title; UpdateInvenUI writes the count into
        // it.
        if (trTitle != null)
        {
            m_ItemCount = Helper.GetFindChildComponent<UILabel>(trTitle, "ItemCount");
        }
    }

	// Use this for initialization
	void Start()
    {

	}

    void InitInvenUIPool()
    {
        // Pre-creates 24 rows in the GUI pool from the InvenItem template.
        Singleton<ObjectPoolManager>.Instance.CreatePool(ObjectDefine.e_ObjectPoolType.GUI, m_prefabUI, 24);
	}

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

	#region 본 작업.

    /// <summary>
    /// CurrentPlayer is cast to int and used as the player index.
    /// </summary>
    public BattleObject GetCurrentUIPlayer()
    {
        return Singleton<MyCharacter>.Instance.GetPlayer((int)CurrentPlayer);
    }

    /// <summary>
    /// Returns null when no player exists for CurrentPlayer.
    /// </summary>
    public ObjectDefine.BaseCharacterInfo GetCurrentUIChar()
    {
        BattleObject player = GetCurrentUIPlayer();
        if (player != null)
        {
            return player.thisBaseCharInfo ; 
        }

        return null; 
    }


    /// <summary>
    /// When connected, the client requests the list and the grid is filled later. Offline, test
    /// data is created and the weapon tab is selected right away.
    /// </summary>
    public void InitItemList()
    {
        if (NetworkManager.IsConnectServer)
        {
            Singleton<NetworkManager>.Instance.Send_ItemList(Singleton<MyCharacter>.Instance.GetCurrentCharIndex());
        }
        else
        {
            Singleton<MyInventory>.Instance.TestCreateInvenData();					//- Test
            SetInvenTab(ItemDefine.e_EquipPartType.Weapon);
        }
    }

    public void ActiveAutoSell(bool bSet = true)
    {
        m_AutoSellBtn.gameObject.SetActive(bSet);
    }

    public void OnClickAutoSellBtn()
    {
        UI.AutoSellUI.Popup();
    }

    /// <summary>
    /// Also closes the reinforce result window and the reinforce window before closing this one.
    /// </summary>
    public void OnClickCloseBtn()
    {
		UI.ReinforceResult.Close();
		UI.Reinforce.Close();
            Close();
    }

    /// <summary>
    /// Points the SpinWithMouse on CharPreview at the given transform. A null transform or a
    /// missing component leaves the target unchanged.
    /// </summary>
    public void SetPreviewCharacter(Transform tr)
    {
        if (tr == null)
            return;

        SpinWithMouse comp = Helper.GetFindChildrenComponent<SpinWithMouse>(transform, "CharPreview");

        if (comp)
        {
            comp.target = tr;
        }
    }
    #endregion

    public e_ItemInfoState InfoState
    {
        get; 
        set;
    }

	#region // 함수 & 이벤트

	void Update()
    {
		
    }

    /// <summary>
    /// Children are copied into a list first, so recycling them does not disturb a loop driven by
    /// the grid's child count. DetachChildren then unparents whatever is still under the grid.
    /// </summary>
    void ClearInven()
    {
        List<Transform> trl = new List<Transform>();

        for (int i = 0; i < m_ItemGrid.transform.childCount; i++)
        {
            trl.Add(m_ItemGrid.transform.GetChild(i));
        }

        for (int i = 0; i < trl.Count; i++)
        {
			Singleton<ObjectPoolManager>.Instance.Recycle(ObjectDefine.e_ObjectPoolType.GUI, trl[i].gameObject);
        }

        m_ItemGrid.transform.DetachChildren();
        trl.Clear();
    }

    /// <summary>
    /// Matches rows by reference to the same Equip object, not by value.
    /// </summary>
    Character_InvenItem GetInvenItem( ItemDefine.Equip equip)
    {
        Character_InvenItem inveItem = null;

        for (int i = 0; i < m_ItemGrid.transform.childCount; i++)
        {
            inveItem = m_ItemGrid.transform.GetChild(i).gameObject.GetComponent<Character_InvenItem> ();
            if (equip == inveItem.EquipItem)
            {
                return inveItem;
            }
        }
        return inveItem;
    }

    public void ClearAlertTabUI()
    {
        m_EquipUI.ClearNewItem();
        m_EquipUI.ClearCompleteItem();
    }

    /// <summary>
    /// A null equip is ignored.
    /// </summary>
    public void AlertNewInTab(ItemDefine.Equip equip, bool bSet)
    {
        if (equip != null)
        {
            m_EquipUI.SetNewItem(equip.EquipType, bSet, true);
        }
    }

    /// <summary>
    /// 강화 부위 알림
    /// </summary>
    /// <param name="equip"></param>
    public void AlertCombpleteInTab(ItemDefine.Equip equip)
    {
        m_EquipUI.SetCompleteItem(equip, true);
    }

    public void UpdateInvenItemStat(ItemDefine.Equip equip)
    {
        Character_InvenItem invenItem = GetInvenItem(equip);
        if (invenItem != null)
        {
            invenItem.RefreshInfo();
        }
    }

    public void UpdateInvenItemBtnState(ItemDefine.Equip equip)
    {
        Character_InvenItem invenItem = GetInvenItem(equip);
        if (invenItem != null)
        {
            invenItem.UpdateUpgradeBtn();
        }
    }
    #endregion // 이벤트


	#region UpdateUI

    public void SetInvenTab(ItemDefine.e_EquipPartType ePartType)
    {
        m_EquipUI.SetToggleUI(ePartType, true);
    }

    /// <summary>
    /// Reselects whatever part the equip panel currently has, so the list for that part is shown
    /// again.
    /// </summary>
    public void RefreshInven()
    {
        SetInvenTab( m_EquipUI.SelectedPart );
    }

    /// <summary>
    /// Clears every marker first, then walks every part. A complete equipped item marks its part.
    /// Each equipable inventory item of the part's kind can mark the part as complete, as new, or
    /// both. Items of the same kind but a different part are skipped.
    /// </summary>
    public void UpdateAlertTabInven()
    {
        ClearAlertTabUI();

        ObjectDefine.BaseCharacterInfo charinfo = GetCurrentUIChar();

        CharInventory charInven = Singleton<MyInventory>.Instance.GetInventory(charinfo.CharacterUID);

        // Goes through every part from Weapon up to, but not including, Max.
        for (ItemDefine.e_EquipPartType part = ItemDefine.e_EquipPartType.Weapon; part < ItemDefine.e_EquipPartType.Max; part++)
        {
            // 현재 착용 아이템 완성시 업글알림.
            if (charinfo.EquipItem[(int)part] != null && charinfo.EquipItem[(int)part].bCompltete == true )
            {
                m_EquipUI.SetCompleteItem(charinfo.EquipItem[(int)part], true);
            }

            // 인벤 아이템의  new 아이템 무슨 탭인지 정보.
            ItemDefine.e_ItemKind kind = ItemHelper.EquipPartToKind(part);
            Inventory inven = charInven.GetInventory((int)kind);


            if (inven.DicItem.Count > 0)
            {
                var enumerator = inven.DicItem.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var pair = enumerator.Current;
                    ItemDefine.InvenItem InvenItem = pair.Value;

                    if (InvenItem.BaseInfo.bEquipable == false)
                    {
                        continue;
                    }

                    ItemDefine.Equip tmpEquip = InvenItem.BaseInfo as ItemDefine.Equip;

                    if ( tmpEquip.EquipType != part)
                        continue;

                    if (tmpEquip.bCompltete)
                    {
                        m_EquipUI.SetCompleteItem(tmpEquip, true);
                    }

                    if (InvenItem.bNew)
                    {
                        m_EquipUI.SetNewItem(tmpEquip.EquipType, InvenItem.bNew, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the grid for one part. All rows are recycled, then the equipped item is spawned
    /// first so it heads the list, followed by one row per equipable inventory item of that part.
    /// </summary>
    public void UpdateInvenUI(ItemDefine.e_EquipPartType ePartType)
    {
        ItemDefine.e_ItemKind kind = ItemHelper.EquipPartToKind(ePartType);

        ObjectDefine.BaseCharacterInfo charinfo = GetCurrentUIChar();
        CharInventory charInven = Singleton<MyInventory>.Instance.GetInventory(charinfo.CharacterUID);
        Inventory inven = charInven.GetInventory((int)kind);

        ClearInven();
        // 1 착용 Item 표시
        ItemDefine.Equip equipItem = charinfo.EquipItem[(int)ePartType];
        if (equipItem != null)
        {
            GameObject obj = Singleton<ObjectPoolManager>.Instance.Spawn(ObjectDefine.e_ObjectPoolType.GUI, m_prefabUI, m_ItemGrid.transform, Vector3.zero, Quaternion.identity);
            if (obj != null )
            {
                // Pooled rows are reset to unit scale after being parented under the grid.
                obj.transform.localScale = Vector3.one;
                Character_InvenItem charEquipItem = obj.GetComponent<Character_InvenItem>();
                charEquipItem.SetEquipItem(equipItem,true);
            }
        }


        // 2 인벤 Item 표시
        if (inven.DicItem.Count > 0)
        {
            GameObject obj = null;
            var enumerator = inven.DicItem.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var pair = enumerator.Current;
                ItemDefine.InvenItem InvenItem = pair.Value;

                if (InvenItem.BaseInfo.bEquipable == false)
                {
                    continue;
                }

                ItemDefine.Equip tmpEquip = InvenItem.BaseInfo as ItemDefine.Equip;

                if (tmpEquip.EquipType != ePartType)
                    continue;

                obj = Singleton<ObjectPoolManager>.Instance.Spawn(ObjectDefine.e_ObjectPoolType.GUI, m_prefabUI, m_ItemGrid.transform, Vector3.zero, Quaternion.identity);
                if (obj != null)
                {
                    obj.transform.localScale = Vector3.one;

                    Character_InvenItem charInvenItem = obj.GetComponent<Character_InvenItem>();
                    charInvenItem.SetInvenItem(InvenItem);
                }
            }
        }


        // Asks the grid to lay out the new rows.
        m_ItemGrid.repositionNow = true;
        // The count shows equipped items plus all inventory items against a fixed 100. For
        // example, 3 equipped items and 40 inventory items give "[43/100]".
        int count = charinfo.GetEquipedCount() + charInven.Count;
        m_ItemCount.text = Helper.GetAppendString("[{0}/{1}]", count, 100);
    }

    /// <summary>
    /// Applies the new equipment to the equip panel, then rebuilds the grid for that item's part.
    /// </summary>
    public void UpdateInvenEquip(ItemDefine.Equip EquipItem)
    {
        m_EquipUI.ApplyUI(EquipItem);
        UpdateInvenUI(EquipItem.EquipType);
    }

    public void UpdateGraeIcon(ItemDefine.Equip EquipItem)
    {
        m_EquipUI.UpdateGraeIcon(EquipItem);
    }

    public void UpdateLevel(ItemDefine.Equip EquipItem)
    {
        m_EquipUI.UpdateLevel(EquipItem);
    }

    public void ShowEquipInven(bool bShow = true)
    {
        // Shows or hides the Equip&InvenRoot child as a whole.
        Transform tr = transform.FindChild("Equip&InvenRoot");
        tr.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Flips the Equip&amp;InvenRoot child between shown and hidden.
    /// </summary>
    public void ToggleEquipInven()
    {
        Transform tr = transform.FindChild("Equip&InvenRoot");
        if (tr.gameObject.activeSelf)
        {
            tr.gameObject.SetActive(false);
        }
        else
        {
            tr.gameObject.SetActive(true);
        }
    }
    #endregion // UpdateUI

	#region //- IEscProcessor 구현
	/// <summary>
	/// Esc closes this window only if the popup manager did not consume the key.
	/// </summary>
	public void OnEscProcess()
	{
		if (Singleton<UIPopupManager>.Instance.OnEscProcess() == false)
		{
			OnClickCloseBtn();
		}
	}

    /// <summary>
    /// Auto-sell button visibility follows the account setting. The window is pushed to
    /// UIPopupManager only when it was inactive, so repeated calls do not stack it. CurrentPlayer
    /// is then set from the current character, and the equip panel and item list are refreshed.
    /// </summary>
    public void Popup()
    {
        ActiveAutoSell(Singleton<MyAccount>.Instance.UseAutoSell);

        UI.BattlePopup.CheckActive();

        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);

            Singleton<UIPopupManager>.Instance.PushPopupUI(this);
        }

        ObjectDefine.e_PlayerType curPlayerType = Singleton<MyCharacter>.Instance.CurrentCharInfo.CurrentPlayerType();

        CurrentPlayer = curPlayerType;
        
        m_EquipUI.UpdateEquipInfo();
        InitItemList();
    }

	/// <summary>
	/// Hands the window to the popup manager; the hide happens in Execute.
	/// </summary>
	public void Close()
	{
		Singleton<UIPopupManager>.Instance.Close(this);
	}
	
	void _Close()
	{
		gameObject.SetActive(false);
	}

	public void Execute()
	{
        _Close();
	}
	#endregion //- IEscProcessor 구현
}
