/*
 * Drives the combo tree window for the current character. It wires two concept tabs and a
 * special-shop tab to switch between the tree panel and the special combo panel, forwards slot
 * updates to Panel_ComboTree, and applies server replies for unlocking slots. Combo tree data is
 * requested one character slot at a time: OnReceiveComboTree advances m_ixInit and asks for the
 * next slot until two slots have arrived. The window is hidden at the end of Awake and shown
 * through Popup, which registers it with UIPopupManager. Closing goes back through that manager,
 * and Execute does the actual hiding. Special combos are kept per character UID in a local
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboTree_UI : MonoBehaviour, IEscProcessor
{
    public static int   MAX_CONCEPT;

    public int      SelectedCharacterIndex { get; set; }
    public int      SelectedConceptIndex { get; set; }
    public int      SelectedTabIndex { get; set; }
    public bool     IsSendComboList { get; set; }
    public int      SendOption{ get; set; }
    public bool     bReqUpdate { get; set; }

    

    public Panel_ComboTree ComboTreeView { get; private set; }
    public Panel_ComboSpecial ComboSpecial { get; private set; }

    ComboBoxWindow_UI ComboBoxWnd = null;
    UIToggle SpecialTabBtn;
    
    public ComboBoxWindow_UI ComboBoxUI {	get { return ComboBoxWnd; ;} }

    public ComboTreeExecution_UI_Dialog ExeUI { get; private set; }
    public ComboResult ResultUI { get; private set; } 

    // Use this for initialization
    void Awake()
    {
        // These defaults are overwritten below by the first concept and first tab of the current
        // character's combo tree, when those dictionaries are not empty.
        SelectedCharacterIndex = Singleton<MyCharacter>.Instance.CurrentCharacterSlot;
        SelectedConceptIndex = 1;
        SelectedTabIndex = 1;
        SendOption = -1;

        ObjectDefine.BaseCharacterInfo charInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;

        if (charInfo.CharComboTree.dicComboTreeConcept.Count > 0)
        {
            // Only the first entry is read: MoveNext is called once and Current is taken, so
            // SelectedConceptIndex becomes whichever key the dictionary enumerates first.
            var enumerator1 = charInfo.CharComboTree.dicComboTreeConcept.GetEnumerator();
            enumerator1.MoveNext();

            var pair1 = enumerator1.Current;
            SelectedConceptIndex = pair1.Key;

            ComboTreeDefine.ComboTreeConceptInfo conceptInfo = pair1.Value;
            if (conceptInfo.dicComboTabInfo.Count > 0)
            {

                var enumerator2 = conceptInfo.dicComboTabInfo.GetEnumerator();
                enumerator2.MoveNext();

                // 타입선택시 첫번째 
                SelectedTabIndex = enumerator2.Current.Key;

                // 첫번째 
                ComboTreeDefine.ComboTreeTabInfo tabInfo = enumerator2.Current.Value;
            }

        }

        

        Transform trComboTree = base.transform.FindChild("ComboTreeWindow");

        // Each of the two concept tabs is bound to a concept index offset from the first concept
        // key. For example, with a first key of 1, tab 0 sends 1 and tab 1 sends 2 to
        // OnClickConceptTabBtn. Each tab also passes its own GameObject so the handler can read
        // the toggle state.
        for ( int i = 0; i< 2; i++ )
        {
            string tabButtonName = Helper.GetAppendString("ConceptTabBtn{0}",i.ToString());
            ConceptTabs[i] = Helper.GetFindChildrenComponent<UISprite>(trComboTree.transform, tabButtonName);

            UIToggle toggle = ConceptTabs[i].GetComponent<UIToggle>();
            EventDelegate del = new EventDelegate( this, "OnClickConceptTabBtn" );
            del.parameters[0].value = SelectedConceptIndex + i;
            del.parameters[1].value = ConceptTabs[i].gameObject;
            EventDelegate.Set ( toggle.onChange, del );
        }

        // The third tab, ConceptTabBtn2, opens the special combo shop instead of a concept and
        // always passes 2 as its index.
        SpecialTabBtn =  Helper.GetFindChildrenComponent<UIToggle>(trComboTree.transform, "ConceptTabBtn2");
        UILabel tabLabel = Helper.GetFindChildrenComponent<UILabel>(SpecialTabBtn.transform, "ConceptLabel2");
        tabLabel.text = Helper.GetUIString("Shop_Combo");
        EventDelegate del2 = new EventDelegate( this, "OnClickSpecialBtn" );
        del2.parameters[0].value = 2;
        del2.parameters[1].value = SpecialTabBtn.gameObject;
        EventDelegate.Set ( SpecialTabBtn.onChange, del2 );
        
        GameObject wnd = base.transform.FindChild("ComboBoxWindow").gameObject;
        ComboBoxWnd = wnd.GetComponent<ComboBoxWindow_UI>();

        ExeUI = Helper.GetFindChildComponent<ComboTreeExecution_UI_Dialog>(base.transform, "ExecutionCol");
        ResultUI = Helper.GetFindChildComponent<ComboResult>( base.transform, "ComboResultPanel");
        ResultUI.gameObject.SetActive(false);

        ComboTreeView = Helper.GetFindChildComponent<Panel_ComboTree>(trComboTree, "PanelComboTree");
        ComboSpecial = Helper.GetFindChildComponent<Panel_ComboSpecial>(trComboTree, "PanelSpecial");
        

      SetUIString(trComboTree);

        // The window starts hidden, so Start runs on its first activation and selects the tree
        // panel.
        base.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        ShowTreeView(true);
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

    public void ReqUpdate()
    {
        bReqUpdate = true;
    }

    int m_ixInit = 0;
    bool m_bInit = false;

    /// <summary>
    /// Requests the combo tree of the character in slot m_ixInit unless that slot's data has
    /// already arrived; the reply is handled in OnReceiveComboTree.
    /// </summary>
    public void ReqComboTree()
    {
        if (m_InitComboTree[m_ixInit] == false)
        {
            Singleton<NetworkManager>.Instance.Send_ComboTree(Singleton<MyCharacter>.Instance.GetCharIndex(m_ixInit), 0);
        }
    }
    void SetUIString(Transform trComboTree)
    {
        Transform trTitle = trComboTree.FindChild("TitleImg");
        UILabel title = Helper.GetFindChildComponent<UILabel>(trTitle, "Caption");
        title.text = Helper.GetUIString("Title_Combo");

        Transform trCurrent = trComboTree.FindChild("CurrentCombo");
        UILabel slotLabel = Helper.GetFindChildComponent<UILabel>(trCurrent, "SlotLabel");
        slotLabel.text = Helper.GetUIString("Combo_Slot");
        UILabel equipLabel = Helper.GetFindChildComponent<UILabel>(trCurrent, "EquipLabel");
        equipLabel.text = Helper.GetUIString("Combo_Equip");
        

      // Object names count from 0 but string keys count from 1, so ConceptTabBtn0 gets the text
      // for Combo_Tab1 and ConceptTabBtn1 gets the text for Combo_Tab2.
      for (int i = 0; i < 2; i++)
      {
        Transform trTab = trComboTree.FindChild(Helper.GetAppendString( "ConceptTabBtn{0}",i));
        UILabel tab = Helper.GetFindChildComponent<UILabel>(trTab, Helper.GetAppendString( "ConceptLabel{0}",i));
        tab.text = Helper.GetUIString( Helper.GetAppendString( "Combo_Tab{0}",i+1));
      }
    }

    /// <summary>
    /// The tree panel and the special panel are always set opposite to each other. The analytics
    /// event is logged only when the tree is shown.
    /// </summary>
    public void ShowTreeView(bool bShowTree = true)
    {
        if (bShowTree)
        {
            GoogleAnalyticsController.Instance.EventLog("Combo", "OpenWindow", "ComboBox", 1);
        }
        ComboTreeView.gameObject.SetActive(bShowTree);
        ComboSpecial.gameObject.SetActive(!bShowTree);
    }

    /// <summary>
    /// Writes the point count straight into the current character's info; nothing on screen is
    /// refreshed here.
    /// </summary>
    public void SetRemainPoint ( int RemainPoint  )
    {
        ObjectDefine.BaseCharacterInfo charInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
        charInfo.RemainPoint = RemainPoint;
    }

    public void InitCharacterComboTreeSlots( ObjectDefine.BaseCharacterInfo CharInfo )
    {
    }

    /// <summary>
    /// Clears the drawn lines before the panel rebuilds its slots for the selected concept.
    /// </summary>
    public void RefreshCharacterComboTreeSlots()
    {
        ComboTreeView.ClearLines();
        ComboTreeView.UpdateSlotsInfo(SelectedConceptIndex);
    }

    public void UpdateCharacterComboTreeSlots (int ixStart = 0)
    {
        ComboTreeView.UpdateCharacterComboTressSlots (ixStart);
    }

    public void UpdateOpeningSlot( int iSlot )
    {
        ComboTreeView.UpdateOpeningSlot( iSlot );
    }

    public void ResetOpeningSlot( int iSlot )
    {
        ComboTreeView.ResetOpeningSlot( iSlot );
    }

    public void UpdateComboTreeSlot( int i )
    {
        ComboTreeView.UpdateComboTreeSlot(i);
    }

    public void SetBranchIndex( int ixSlot )
    {
    }

    public void InitComboBoxWindow()
    {
        ComboBoxWnd.gameObject.SetActive(false);
    }
    /// <summary>
    /// One flag per character slot, set once that slot's combo tree has been received.
    /// </summary>
    bool[] m_InitComboTree = new bool[2];

    public void OnClickClose()
    {
        Close();
    }

    /// <summary>
    /// The toggle's onChange also fires when a toggle turns off, so the body runs only for the
    /// toggle that became active. The first activation sets m_bInit without a click sound, and
    /// every later one plays it. Switching concept resets the tab to 1 and rebuilds the slots.
    /// </summary>
    public void OnClickConceptTabBtn( int ixTab , GameObject obj )
    {
        UIToggle uiToggle = obj.GetComponent<UIToggle>();
        if ( uiToggle!= null && uiToggle.value == true )
        {
            if (m_bInit == false)
            {
                m_bInit = true;
            }
            else
            {
                Singleton<SoundManager>.Instance.UIClickSound2();
            }

            SelectedConceptIndex = ixTab;
            ShowTreeView(true);
            SelectedTabIndex = 1;
            // 첫탭 
            RefreshCharacterComboTreeSlots();
        }
    }

    /// <summary>
    /// Runs only for the activated toggle. It shows the special panel and fills its shop list for
    /// the character slot that is current at the moment of the click.
    /// </summary>
    public void OnClickSpecialBtn(int ixTab, GameObject obj)
    {
        UIToggle uiToggle = obj.GetComponent<UIToggle>();
        if (uiToggle != null && uiToggle.value == true)
        {
            Singleton<SoundManager>.Instance.UIClickSound2();

            ShowTreeView(false);
            int charIndex = Singleton<MyCharacter>.Instance.CurrentCharacterSlot;
            ComboSpecial.UpdateShopItem(charIndex);
        }
    }

    /// <summary>
    /// Valid slots are 0 to 4, and out-of-range indexes are ignored. The chosen slot's background
    /// is shown and the other four are hidden, so at most one highlight is visible.
    /// </summary>
    public void ShowEquipSlot(int ixSlot)
    {
        if (ixSlot < 0 || ixSlot >= 5)
            return;

        EquipedCombos[ixSlot].ComboIconBG.gameObject.SetActive(true);

        for ( int i = 0; i< 5; i++ )
        {
            if ( i != ixSlot )
            {
                EquipedCombos[i].ComboIconBG.gameObject.SetActive(false);
            }
        }

    }

    public void HideEquipSlot(int ixSlot)
    {
        if (ixSlot < 0 || ixSlot >= 5)
            return;
        EquipedCombos[ixSlot].ComboIconBG.gameObject.SetActive(false);
    }

    EquipedComboInfoUI[] EquipedCombos = new EquipedComboInfoUI[5];
    UISprite[] ConceptTabs = new UISprite[2];

    /// <summary>
    /// Looks up the slot for the current character and returns without any change if the slot is
    /// unknown. A Time other than 1 is converted into a remaining duration on the slot before the
    /// open starts. Gold is then updated and the combo box window is closed.
    /// </summary>
    public void OnReceiveComboUnlock(int ixComboTree, long Gold, int RemainPoint, long Time)
    {
        ComboTreeDefine.ComboTreeSlotInfo slotInfo = ComboTreeDefine.ComboTreeSlotInfo.CurrentCharacterComboTreeSlotInfo(ixComboTree);

        if (slotInfo == null) 
        return;

        if (Time != 1 ) // 즉시 완료 = 1 
        {
            float fRemainTime = 0;
            Helper.GetRemainTime(Time, out fRemainTime);
            slotInfo.fRemainTime = fRemainTime;
        }

        Singleton<MyAccount>.Instance.SetGold(Gold, 2);

        slotInfo.StartOpen();

        ComboBoxUI.Close();
    }
	#region 월드맵 관련

	/// <summary>
	/// Clears the send state, then maps the UID to a player slot. A reply counts only when its slot
	/// equals m_ixInit, so replies for other slots are ignored and the sequence advances in the
	/// order 0, 1. The menu alert is raised only when the received character is the current one and
	/// has something unlockable.
	/// </summary>
	public void OnReceiveComboTree( string CharUID )
    {        
        IsSendComboList = false;
        SendOption = -1;

        int slot = Singleton<MyCharacter>.Instance.GetPlayerSlot( CharUID );

        if (m_ixInit == slot)
        {
            m_InitComboTree[slot] = true;

            ObjectDefine.BaseCharacterInfo charInfo = Singleton<MyCharacter>.Instance.GetInfo(CharUID);

            if (charInfo.CharComboTree.IsUnlockable(false) && (charInfo == Singleton<MyCharacter>.Instance.CurrentCharInfo))
            {
                UI.Menu.SetAlertCombo(true);
            }

            // After slot 0 arrives, this requests slot 1. After slot 1 arrives, m_ixInit becomes 2
            // and requests stop.
            if ((++m_ixInit) < 2)
            {
                ReqComboTree();
            }
            else
            {
                Helper.Log("combo 정보 모두 받음.");
            }

            
        }
    }


    /// <summary>
    /// The currency update, slot completion and panel refresh apply only when Time is 1. The result
    /// panel is shown with Cash in every case that passed the slot check.
    /// </summary>
    public void OnReceiveComboUnlockNow(int ixComboTree, int Cash, int Powder, long Time)
    {
        ComboTreeDefine.ComboTreeSlotInfo slotInfo = ComboTreeDefine.ComboTreeSlotInfo.CurrentCharacterComboTreeSlotInfo(ixComboTree);

        if (slotInfo == null)
            return;

        if (Time == 1)
        {
            Singleton<MyAccount>.Instance.SetCash(Cash, 2);
            Singleton<MyAccount>.Instance.SetMoneyPowder(Powder, 2);

            slotInfo.CompleteOpen();

            ComboBoxUI.SetComboxInfo(slotInfo);
            // Refreshes the tree starting at the slot's position, so slots from there on reflect
            // the opened combo.
            UpdateCharacterComboTreeSlots(slotInfo.DBInfo.TreeIndex.SlotPosition);
            ExeUI.CompleteNow.OnClickCancel();

        }
        ResultUI.Show(Cash);
    }
    #endregion
    #region 스페셜 콤보

    /// <summary>
    /// Maps a character UID to the indexes of that character's special combos.
    /// </summary>
    Dictionary<string, List<int> > m_dicSpecialCombo = new Dictionary<string, List<int> >();

    /// <summary>
    /// Creates the list the first time a UID is seen. The same index can be added more than once,
    /// because nothing checks for duplicates.
    /// </summary>
    public void AddSpecial(string UID, int ixCombo)
    {
        List<int> list;
        if (m_dicSpecialCombo.TryGetValue(UID, out list) == false)
        {
            list = new List<int>();
            m_dicSpecialCombo.Add(UID, list);
        }

        list.Add(ixCombo);
    }

    /// <summary>
    /// Returns false for a UID that was never added.
    /// </summary>
    public bool IsExistSpecial(string UID, int ixCombo)
    {
        List<int> list;
        if (m_dicSpecialCombo.TryGetValue(UID, out list) )
        {
            return list.Contains(ixCombo);
        }

        return false;
    }
    #endregion

    //- IEscProcessor
    public void OnEscProcess()
    {
        // Esc goes to the popup manager first; this window closes only when the manager reports
        // that it did not handle the key.
        if (Singleton<UIPopupManager>.Instance.OnEscProcess() == false)
        {
            OnClickClose();
        }
    }

    //- 상태 관리 작업
    public void Popup()
    {
        // The window is registered with UIPopupManager only on its first activation, so calling
        // Popup while already open does not push it twice. When the current character slot differs
        // from the one last shown, the tree and shop are rebuilt for the new slot. A pending
        // ReqUpdate flag forces one rebuild and is then cleared.
        UI.BattlePopup.CheckActive();

        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);

            Singleton<UIPopupManager>.Instance.PushPopupUI(this);
        }

        int ichar = Singleton<MyCharacter>.Instance.CurrentCharacterSlot;

        if ( SelectedCharacterIndex != Singleton<MyCharacter>.Instance.CurrentCharacterSlot )
        {
            RefreshCharacterComboTreeSlots();
            ComboSpecial.UpdateShopItem(ichar);
            SelectedCharacterIndex = ichar;
        }

        if (bReqUpdate)
        {
            RefreshCharacterComboTreeSlots();
            bReqUpdate = false;
        }
    }

    /// <summary>
    /// Closes the result panel and hands this window to the popup manager; the GameObject itself is
    /// hidden in Execute.
    /// </summary>
    public void Close()
    {
        ResultUI.Close();
        Singleton<UIPopupManager>.Instance.Close(this);
    }
    
    void _Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// IEscProcessor callback that deactivates the window.
    /// </summary>
    public void Execute()
    {
        _Close();
    }
}
