/*
 * Drives the popup that shows one combo: its name, description, grade icon, damage figures, up to
 * fifteen move icons, and one multi-purpose button whose label and click action follow the combo's
 * state. The window is filled in one of two ways: from a combo tree slot through
 * SetComboxInfo(SlotInfo), or from a special shop slot through SetComboxInfo(index, SpecialSlot).
 * Both paths share SetBaseComboxInfo and leave only one of refSlotInfo or refSpecialSlot set.
 * OnclickMultiAct sends unlock, equip, buy or unequip requests, and the matching OnReceive methods
 * apply the replies to the character data and close the window. Update refreshes the countdown
 * while a tree slot is opening.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using GameDefine;
using DBDefine;
using ObjectDefine;

public class ComboBoxWindow_UI : MonoBehaviour, IEscProcessor
{
    //----------------------------------------------------------------

    //----------------------------------------------------------------
    private UISprite ComboIcon;
    private UISprite ComboGrade;
    private UILabel ComboName;
    private UILabel ComboDesc;
    private UILabel DamagePerCombo;
    private UILabel DamagePerHit;

    private UISprite UnlockInfo;
    private UILabel RemainTime;
    private UILabel ReqGold;
    private UILabel ReqTime;
    private UILabel ReqTimeLabel;
    private UISprite GoldIcon;
    private UILabel NotifyLabel;

    private UIButton MultiActBtn;
    private UILabel MultiActBtnLabel;
    
    /// <summary>
    /// Fifteen slots, because SetBaseComboxInfo reads up to five actions of three move units each,
    /// so at most 5 × 3 icons fill the grid.
    /// </summary>
    private UISprite[] Moves = new UISprite[15];
    /// <summary>
    /// Background of each move icon. It is shown only for filled slots, so it marks which of the
    /// fifteen are in use.
    /// </summary>
    private UISprite[] MoveBG = new UISprite[15];
    //----------------------------------------------------------------
    private ComboTreeDefine.ComboTreeSlotInfo refSlotInfo = null;
    private ComboTree_SpecialSlot refSpecialSlot = null;
    /// <summary>
    /// Combo index of the special slot, kept because OnClickPreview needs it when no tree slot is
    /// set.
    /// </summary>
    private int     m_ComboIndex;
    /// <summary>
    /// Equip position 0 to 4 chosen when an equip request is sent. OnReceiveEquipComboList reads it
    /// back when the reply arrives, so it must keep its value between the two calls.
    /// </summary>
    private int     EquipPos;
    /// <summary>
    /// Preview mode passed to ShopScene.PlayCombo: 0 for a real combo box, 1 when the special
    /// slot's index has no combo box entry.
    /// </summary>
    private int     m_Mode = 0;
    /// <summary>
    /// Marks that the last ex-combo request was an unequip. Equip and unequip go out through the
    /// same send, so OnReceiveEquipExCombo needs this to tell the replies apart.
    /// </summary>
    private bool    m_bSendUnequip = false;
    //----------------------------------------------------------------
    public bool IsShow() { return gameObject.activeSelf; }
    /// <summary>
    /// True while the window shows a special shop slot rather than a tree slot.
    /// </summary>
    public bool IsBuySpecialCombo () { return (refSpecialSlot != null); }
    //----------------------------------------------------------------
    void Awake()
    {
        InitUI();
    }
    //----------------------------------------------------------------
    public void InitUI()
    {
        ComboIcon = Helper.GetFindChildComponent<UISprite>(this.transform, "Icon");
        ComboGrade = Helper.GetFindChildComponent<UISprite>(this.transform, "SlotGrade");
        ComboName = Helper.GetFindChildrenComponent<UILabel>(this.transform, "Name");
        ComboDesc = Helper.GetFindChildrenComponent<UILabel>(this.transform, "Desc");
        DamagePerCombo = Helper.GetFindChildrenComponent<UILabel>(this.transform, "DPC");
        DamagePerHit = Helper.GetFindChildrenComponent<UILabel>(this.transform, "DPH");
        NotifyLabel = Helper.GetFindChildrenComponent<UILabel>(this.transform, "Notify");
        NotifyLabel.text = string.Empty;

        UnlockInfo = Helper.GetFindChildComponent<UISprite>(this.transform, "UnlockInfo");
        RemainTime = Helper.GetFindChildComponent<UILabel>(UnlockInfo.transform, "ReqCost");
        ReqGold = Helper.GetFindChildComponent<UILabel>(UnlockInfo.transform, "ReqGold");
        GoldIcon = Helper.GetFindChildComponent<UISprite>(ReqGold.transform, "GoldIcon");
        ReqTime = Helper.GetFindChildComponent<UILabel>(UnlockInfo.transform, "ReqTime");
        ReqTimeLabel = Helper.GetFindChildComponent<UILabel>(UnlockInfo.transform, "ReqTimeLabel");
        
        MultiActBtn = Helper.GetFindChildComponent<UIButton>(this.transform, "MultiActBtn");
        MultiActBtnLabel = Helper.GetFindChildrenComponent<UILabel>(this.transform, "MultiActLabel");
        
        UIButton btn = MultiActBtn.GetComponent<UIButton>();
        // The handler is bound by method name, so renaming OnclickMultiAct would detach the
        // button.
        EventDelegate OnClickMultiActionBtn = new EventDelegate(this, "OnclickMultiAct");
        // Set replaces any existing onClick delegates instead of adding to them.
        EventDelegate.Set(btn.onClick, OnClickMultiActionBtn);

        UIGrid MoveGrid = Helper.GetFindChildComponent<UIGrid>(this.transform, "MoveGrid");
        // Children are looked up as MoveIcon0 to MoveIcon14, each with a BG child.
        for (int i = 0; i < 15; i++)
        {
            Moves[i] = Helper.GetFindChildComponent<UISprite>(MoveGrid.transform, Helper.GetAppendString("MoveIcon{0}", i));
            MoveBG[i] = Helper.GetFindChildComponent<UISprite>((Moves[i]).transform, "BG");
        }

        UILabel ComboInfoLabel = Helper.GetFindChildComponent<UILabel>(this.transform, "Label");
        ComboInfoLabel.text = Helper.GetUIString("Combo_Info");

        ReqTimeLabel.text = Helper.GetUIString("Upgrade_ReqTime");

        Transform CloseBtnLabel = this.transform.FindChild("CloseBtn");
        UILabel Btn_CloseLabel = Helper.GetFindChildComponent<UILabel>(CloseBtnLabel.transform, "Label");
        Btn_CloseLabel.text = Helper.GetUIString("Button_Close");
        
        Transform PreviewWndLabel = this.transform.FindChild("PreviewWindow");
        UILabel Btn_ClosePreviewWnd = Helper.GetFindChildrenComponent<UILabel>(PreviewWndLabel, "Label");
        Btn_ClosePreviewWnd.text = Helper.GetUIString("Button_ComboPlay");

        UILabel ExecutionSetLabel = Helper.GetFindChildComponent<UILabel>(this.transform, "ComboSetLabel");
        ExecutionSetLabel.text = Helper.GetUIString("Combo_Move");

        // The window starts hidden. Open activates it and pushes it onto the popup stack.
        this.gameObject.SetActive(false);
    }
    //----------------------------------------------------------------
    public void SetComboxInfo(ComboTreeDefine.ComboTreeSlotInfo SlotInfo)
    {
        // Cleared first because SetBaseComboxInfo takes its icon from refSpecialSlot whenever that
        // is set.
        refSpecialSlot = null;
        refSlotInfo = SlotInfo;
        
        ComboBoxInfo _BoxInfo = Singleton<TableManager>.Instance.GetComboBoxInfo(SlotInfo.DBInfo.iComboBoxIdx);

        SetBaseComboxInfo(SlotInfo.DBInfo.iComboBoxIdx);
        
        // The button is reset to visible and enabled for every state. Locked and Equiped then
        // disable it again.
        MultiActBtn.gameObject.SetActive(true);
        MultiActBtn.isEnabled = true;
        switch( SlotInfo.State )
        {
        case ComboTreeDefine.eComboTreeSlotState.Locked:
            {
                // The parent lock is checked before the level requirement, so only one unlock
                // condition is shown at a time.
                if( !SlotInfo.bParentUnlock )
                {
                    ComboBoxInfo PreNodeComboBoxInfo = Singleton<TableManager>.Instance.GetComboBoxInfo(SlotInfo.ParentCombotreeInfo.DBInfo.iComboBoxIdx);
                    
                    MultiActBtnLabel.text = Helper.GetUIString("Combo_Locking");
                    NotifyLabel.text = Helper.GetAppendString(Helper.GetUIString("Unlock_Condition2"));
                }
                else if( !SlotInfo.bReqLevel )
                {
                    MultiActBtnLabel.text = Helper.GetUIString("Combo_Locking");
                    NotifyLabel.text = Helper.GetAppendString(Helper.GetUIString("Unlock_Condition1"), SlotInfo.DBInfo.iLevelRequired);
                }

                MultiActBtn.isEnabled = false;                
                UnlockInfo.gameObject.SetActive(true);

                RemainTime.text = string.Empty;
                // Gold is shown with group separators, e.g. 12500 becomes 12,500 in a culture that
                // uses commas.
                ReqGold.text = SlotInfo.DBInfo.iGoldRequired.ToString("#,##0");
                GoldIcon.gameObject.SetActive(true);
                // The time requirement is stored in minutes. OutputRequireTime converts it to
                // seconds before formatting.
                OutputRequireTime(SlotInfo.DBInfo.iTimeRequired);
            }
            break;

        case ComboTreeDefine.eComboTreeSlotState.Unlockable:
            {
                NotifyLabel.text = string.Empty;
                MultiActBtnLabel.text = Helper.GetUIString("Button_ComboOpen");
                UnlockInfo.gameObject.SetActive(true);
                
                RemainTime.text = string.Empty;
                ReqGold.text = SlotInfo.DBInfo.iGoldRequired.ToString("#,##0");
                GoldIcon.gameObject.SetActive(true);
                OutputRequireTime(SlotInfo.DBInfo.iTimeRequired);
            }
            break;

        case ComboTreeDefine.eComboTreeSlotState.Opening:
            {
                NotifyLabel.text = string.Empty;
                MultiActBtnLabel.text = Helper.GetUIString("Button_ComboComplete");
                UnlockInfo.gameObject.SetActive(true);

                // While the slot is opening, the countdown replaces the cost. Update keeps
                // refreshing it every frame.
                OutputRemainTime(SlotInfo.fRemainTime);
                ReqGold.text = string.Empty;
                ReqTime.text = string.Empty;
                GoldIcon.gameObject.SetActive(false);
            }
            break;

        case ComboTreeDefine.eComboTreeSlotState.Usable:
            {
                NotifyLabel.text = string.Empty;
                MultiActBtnLabel.text = Helper.GetUIString("Button_ComboEquip");
                UnlockInfo.gameObject.SetActive(false);
            }
            break;

        case ComboTreeDefine.eComboTreeSlotState.Equiped:
            {
                NotifyLabel.text = string.Empty;
                BaseCharacterInfo charinfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
                // GetSlotIndex is zero-based and the label shows it plus one, so slot 0 reads as
                // 1.
                int useslot = charinfo.GetSlotIndex( refSlotInfo.DBInfo.iComboBoxIdx);
                MultiActBtnLabel.text = Helper.GetAppendString(Helper.GetUIString("Button_ComboInUse"), useslot+1);
                MultiActBtn.isEnabled = false;
                UnlockInfo.gameObject.SetActive(false);
            }
            break;
        }
        
        // Tree slots always preview in mode 0.
        m_Mode = 0;
        ShopScene.Instance.ShowCharacter(true);
        ShopScene.Instance.SetPlayer(Singleton<MyCharacter>.Instance.CurrentCharacterSlot);
    }
    //----------------------------------------------------------------
	public bool SetBaseComboxInfo( int ComboIndex )
	{
		// Returns true when ComboIndex has a combo box entry. If it has none, the name,
		// description and icon come from the special slot's misc item instead, so that path
		// requires refSpecialSlot to be set.
		ComboBoxInfo _boxInfo = Singleton<TableManager>.Instance.GetComboBoxInfo( ComboIndex);
		bool bIsActionBox = false;
		if (_boxInfo != null) {
			ComboName.text = Singleton<TableManager>.Instance.GetStringInfo (_boxInfo.iName);
			ComboDesc.text = Singleton<TableManager>.Instance.GetStringInfo (_boxInfo.iDesc);
			bIsActionBox = true;
			// A special slot overrides the box icon with its shop item's small icon.
			if (refSpecialSlot != null) {
				MiscItemInfo _miscItemInfo = Singleton<TableManager>.Instance.GetMiscItemInfo (refSpecialSlot.ShopInfo.iItemIndex);
				if (_miscItemInfo != null) {
					ComboIcon.spriteName = _miscItemInfo.sSIcon;
				}
			} else {
				ComboIcon.spriteName = _boxInfo.strIconFileName;
			}
		} else {
			MiscItemInfo _miscItemInfo = Singleton<TableManager>.Instance.GetMiscItemInfo (refSpecialSlot.ShopInfo.iItemIndex);
			if (_miscItemInfo != null) {
				string _miscName = Singleton<TableManager>.Instance.GetStringInfo (_miscItemInfo.iName);
				ComboName.text = _miscName;
				ComboDesc.text = Singleton<TableManager>.Instance.GetStringInfo (_miscItemInfo.iText);
				ComboIcon.spriteName = _miscItemInfo.sSIcon;
			}
			bIsActionBox = false;
		}

		int nPos = 1;
		if ( refSlotInfo != null)
		{
			// The grade comes from the tree row, with five slots per row. SlotPosition 12 gives 12
			// / 5 + 1 = 3 and the sprite Icon_Grade_3. Special slots have no refSlotInfo and keep
			// grade 1.
			nPos = refSlotInfo.DBInfo.TreeIndex.SlotPosition / 5 + 1; 		
		}
		ComboGrade.spriteName = Helper.GetAppendString ("Icon_Grade_{0}", nPos);
		
		
		int DPCombo = 0;
		int DPHit = 0;
		// Without a combo box, both damage values stay 0.
		if( bIsActionBox)
		{
			Helper.CalculateDPCnDPH(_boxInfo.iIndex, out DPCombo, out DPHit);
		}
		
		string stat = Helper.GetUIString("Combo_Dpc");
		DamagePerCombo.text = Helper.GetAppendString ("{0} : {1}", stat, DPCombo);
		stat = Helper.GetUIString("Combo_Dph");            
		DamagePerHit.text = Helper.GetAppendString ("{0} : {1}", stat, DPHit);
		
		int nMove = 0;
		// Walks the five action entries. An index of zero means no action and is skipped.
		for( int i = 0; i < 5; i++ )
		{
			if( bIsActionBox && _boxInfo.ActionIndex[i] != 0 )
			{
				ActionInfo actioninfo = Singleton<TableManager>.Instance.GetActionInfo(_boxInfo.ActionIndex[i]);
				
				// Each action has three move units. Units whose move is missing or has index 0
				// leave no gap, since nMove only advances on a filled icon. For example, actions
				// with 3 and 2 valid moves fill slots 0 to 4.
				for( int j = 0; j < 3; ++j)
				{
					MovingInfo moveinfo = Singleton<TableManager>.Instance.GetMoveInfo(actioninfo.ActionUnit[j].iMoveIndex);
					if( moveinfo != null && moveinfo.iIndex != 0)
					{
						Moves[nMove].spriteName = moveinfo.strIconName;
						MoveBG[nMove ++].gameObject.SetActive(true);
					}
				}
			}
		}
		// Clears icons left over from a previous combo so the grid shows only this one's moves.
		for( int i =nMove; i<15;++i)
		{
			Moves[i].spriteName = string.Empty;
			MoveBG[i].gameObject.SetActive(false);
		}

		return bIsActionBox;
	}
    //----------------------------------------------------------------
    private int ToSlot(int UseType)
    {
        // Maps shop use type 1 to player 0, 2 to player 1, and any other value to 2, which the
        // caller treats as "keep the current player".
        switch (UseType)
        {
            case 1: return 0;
            case 2: return 1;
            default: return 2;
        }
    }
    //----------------------------------------------------------------
    public void SetComboxInfo(int ComboIndex, ComboTree_SpecialSlot SpecialSlot)
    {
        // Unlike the tree overload, this one activates and registers the window itself.
        Open();

        // Clearing refSlotInfo before SetBaseComboxInfo makes the grade fall back to 1 and stops
        // Update's countdown.
        refSlotInfo = null;
        refSpecialSlot = SpecialSlot;
        m_ComboIndex = ComboIndex;

        //Player[0]이 장식대신 사용되므로 0번보단 총칼만 매인 무기타입의 플레이어가 되도록 수정.
        int _nPosition = ToSlot(SpecialSlot.ShopInfo.iUseType);
        if (_nPosition != 2)
        {
            ShopScene.Instance.SetPlayer(_nPosition);
        }
        NotifyLabel.text = string.Empty;

        bool bIsComboBox = SetBaseComboxInfo(ComboIndex);
        // Must follow SetBaseComboxInfo, which does not touch the button. The special state
        // decides the button label and the cost panel.
        UpdateSpecialComboState();
        if(bIsComboBox)
            m_Mode = 0;
        else
            m_Mode = 1;
    }
    //------------------------------------------------------------
    void UpdateSpecialComboState()
    {
        // InUse and Owned differ only in the button label. Any other state leaves the button empty
        // and disabled.
        switch( refSpecialSlot.ExComboState )
        {
        case ShopDefine.e_ExComboState.InUse:
            {
                MultiActBtnLabel.text = Helper.GetUIString("Button_Unequip");
                MultiActBtn.isEnabled = true;
                UnlockInfo.gameObject.SetActive(false);
                ReqGold.text = string.Empty;
                GoldIcon.gameObject.SetActive(false);
            }
            break;

        case ShopDefine.e_ExComboState.Owned:
            {
                MultiActBtnLabel.text = Helper.GetUIString("Button_ComboEquip");
                MultiActBtn.isEnabled = true;
                UnlockInfo.gameObject.SetActive(false);
                ReqGold.text = string.Empty;
                GoldIcon.gameObject.SetActive(false);
            }
            break;

        case ShopDefine.e_ExComboState.CanBuy:
            {
                MultiActBtnLabel.text = Helper.GetUIString("Button_ComboOpen");
                MultiActBtn.isEnabled = true;
                UnlockInfo.gameObject.SetActive(true);

                ReqGold.text = refSpecialSlot.ShopInfo.iBuyPrice.ToString("#,##0");
                GoldIcon.gameObject.SetActive(true);
                RemainTime.text = string.Empty;
                // Purchases have no wait, so the time line is formatted from zero minutes.
                OutputRequireTime(0);
            }
            break;

        default:
            {
                MultiActBtnLabel.text = string.Empty;
                MultiActBtn.isEnabled = false;
                UnlockInfo.gameObject.SetActive(false);
                ReqGold.text = string.Empty;
                GoldIcon.gameObject.SetActive(false);
            }
            break;
        }
    }
    //----------------------------------------------------------------
    public IEnumerator Coroutine_Opening()
    {
        // Refreshes the countdown once and ends after one frame; Update does the continuous
        // refresh. This requires refSlotInfo to be set.
        OutputRemainTime(refSlotInfo.fRemainTime);
        yield return null;
    }
    //----------------------------------------------------------------
    public void OutputRequireTime(int Min)
    {
        string _remainTime;
        // Minutes to seconds for the formatter, e.g. 90 becomes 5400.
        float _remainM = Min * 60;
        Helper.PutRemainTimeEx2( _remainM, out _remainTime);
        ReqTime.text = _remainTime;
    }
    //----------------------------------------------------------------
    public void OutputRemainTime( float fRemainTimeSec )
    {
        string _remainTime = string.Empty;
        // output remain time
        Helper.PutRemainTimeEx2( fRemainTimeSec, out _remainTime);
        RemainTime.text = _remainTime;
    }
    //----------------------------------------------------------------
    public void Open()
    {
        // The guard keeps a second Open from pushing the same window onto the popup stack twice.
        if( false == gameObject.activeSelf )
        {        
            gameObject.SetActive(true);
            UIPopupManager.Instance.PushPopupUI(this);
        }
    }
    //----------------------------------------------------------------
    public void Close()
    {
        ShopScene.Instance.ShowCharacter(false);
        // The character animation is reset only in battle and shop scenes.
        switch( SceneLoadingManager.Instance.CurrentSceneType )
        {
        case e_SceneType.Battle:
        case e_SceneType.Shop:
            {
                ShopScene.Instance.ResetAnimation();
            }
            break;
        }

        // Dropping both references stops Update's countdown. Until the window is filled again, a
        // button click only plays the sound.
        refSlotInfo = null;
        refSpecialSlot = null;

        if (gameObject != null)
            gameObject.SetActive(false);
    }
    //----------------------------------------------------------------
    public void Update()
    {
        // The remaining time itself is not changed here; only its display is refreshed each frame.
        if( refSlotInfo != null )
        {
            if( refSlotInfo.State == ComboTreeDefine.eComboTreeSlotState.Opening )
            {
                OutputRemainTime(refSlotInfo.fRemainTime);
            }
        }
    }
    //----------------------------------------------------------------
    public void OnClickClose()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        UIPopupManager.Instance.Close(this);
    }
    //----------------------------------------------------------------
    public void OnclickMultiAct()
    {
        Singleton<SoundManager>.Instance.UIClickSound();
        // Only one of the two blocks below can act, since each SetComboxInfo overload sets just
        // one of refSlotInfo and refSpecialSlot.
        if( refSlotInfo != null )
        {
            switch( refSlotInfo.State )
            {
            case ComboTreeDefine.eComboTreeSlotState.Unlockable:
                {
                    BaseCharacterInfo User = Singleton<MyCharacter>.Instance.CurrentCharInfo;

                    int Success = 0;
                    // Gold is checked on the client first, and the request is sent only when the
                    // balance covers the cost. For example, 1,000 gold against a cost of 1,200
                    // shows the warning and sends nothing.
                    if( Singleton<MyAccount>.Instance.Money_Gold >= refSlotInfo.DBInfo.iGoldRequired)
                    {
                        Success += 1;
                    }
                    else
                    {
                        UI.MsgBar.ShowMessage(Helper.GetUIString("Not_Enough_Gold"));
                        // 골드 부족 메세지
                    }
                    
                    
                    if( Success == 1 )
                    {
                        Singleton<NetworkManager>.Instance.Send_UnlockCombo( refSlotInfo.DBInfo.iIndex );
                    }
                }
                break;

            case ComboTreeDefine.eComboTreeSlotState.Opening:
                {
                    // Finishing early is handed to the CompleteNow dialog with the same slot.
                    UI.ComboTree.ExeUI.CompleteNow.Show(refSlotInfo);
                }
                break;

            case ComboTreeDefine.eComboTreeSlotState.Usable:
                {
                    // When not connected to the server, this click does nothing.
                    if( NetworkManager.IsConnectServer )
                    {
                        // 서버에 장착 정보 변경 전송
                        EquipPos = refSlotInfo.DBInfo.TreeIndex.SlotPosition % 5;                                            
                        // EquipPos was just set to SlotPosition % 5, the column within its
                        // five-slot row, e.g. 12 gives 2. It is kept for OnReceiveEquipComboList.
                        BaseCharacterInfo mynode = Singleton<MyCharacter>.Instance.CurrentCharInfo;
                        // Nothing is sent when that position already holds this combo.
                        if (mynode.SlotComboIndex[EquipPos] != refSlotInfo.DBInfo.iComboBoxIdx)
                        {
                            Singleton<NetworkManager>.Instance.Send_EnquipCombo(refSlotInfo.DBInfo.iComboBoxIdx, EquipPos);
                        }
                    }
                    break;
                }

            case ComboTreeDefine.eComboTreeSlotState.Equiped:
                {
                    // do nothing
                }
                break;
            }
        }

        if (refSpecialSlot != null)
        {
            // The window stays open after these sends; OnBuySpecialCombo and OnReceiveEquipExCombo
            // close it.
            switch (refSpecialSlot.ExComboState)
            {
                case ShopDefine.e_ExComboState.CanBuy:
                    {
                        Singleton<NetworkManager>.Instance.Send_BuyItem(refSpecialSlot.ShopInfo.iIndex, 1);
                    }
                    break;

                case ShopDefine.e_ExComboState.Owned:
                    {
                        OnClickEquipExCombo();
                    }
                    break;

                case ShopDefine.e_ExComboState.InUse:
                    {
                        OnClickUnEquipExCombo();
                    }
                    break;
            }
        }
    }
    //----------------------------------------------------------------

	public void OnReceiveEquipComboList(int[] ixSlots)
	{
		// Applies the server's equip reply for the position saved by OnclickMultiAct. Positions
		// outside 0 to 4 skip the update but still close the popup.
		if(EquipPos > -1 && EquipPos < 5)
		{
			BaseCharacterInfo mynode = Singleton<MyCharacter>.Instance.CurrentCharInfo;
			// The slot takes the server's value, not refSlotInfo's index.
			mynode.SlotComboIndex[EquipPos] = ixSlots[EquipPos];
			
			// The combo that held this position is demoted to Usable and redrawn before the new
			// one is stored, so two combos do not both show as equipped for one position.
			ComboTreeDefine.ComboTreeSlotInfo OldSlot = mynode.refComboTreeSlot[EquipPos];
			if (OldSlot != null)
			{
				OldSlot.State = ComboTreeDefine.eComboTreeSlotState.Usable;     //이전의 슬롯을 사용 가능으로 바꿈.
				UI.ComboTree.UpdateComboTreeSlot(OldSlot.DBInfo.TreeIndex.SlotPosition);
			}

			// 장착된 정보 갱신
			mynode.refComboTreeSlot[EquipPos] = refSlotInfo;                //상태를 장착됨으로 바꿈.
			refSlotInfo.State = ComboTreeDefine.eComboTreeSlotState.Equiped;    
			
			BattleObject thisplayer = Singleton<MyCharacter>.Instance.GetCurrnetPlayer();   //현재 플레이어를 받아와서.
			// The position number doubles as the combo box slot type.
			thisplayer.thisSkillCtrl.AddComboInfo((GameDefine.e_ComboBoxSlotType)EquipPos, ixSlots[EquipPos]);              //캐릭터에게 현재 플레이어의 포지션으로 전송.
			
			// 착용된 정보는 현재 컴보만 갱신 해준다.
			int nPos = refSlotInfo.DBInfo.TreeIndex.SlotPosition / 5 + 1; 
			UI.ComboTree.UpdateComboTreeSlot( refSlotInfo.DBInfo.TreeIndex.SlotPosition );
		}
		// The popup closes whether or not the position was valid.
		Singleton<UIPopupManager>.Instance.Close(this);
	}
    //----------------------------------------------------------------
    public void OnClickPreview()
    {
		Singleton<SoundManager>.Instance.UIClickSound();
		// Tree slots preview their own combo box index. Special slots preview the index stored in
		// m_ComboIndex, with m_Mode passed along.
		if (refSlotInfo != null)
		{
			ShopScene.Instance.PlayCombo(refSlotInfo.DBInfo.iComboBoxIdx, m_Mode);
		}		
        else
        {
            if(refSpecialSlot != null)
            {
                ShopScene.Instance.PlayCombo(m_ComboIndex, m_Mode);
            }
        }
    }
    //------------------------------------------------------------
    public void OnClickEquipExCombo()
    {
        // Nothing is sent for a shop entry whose index is zero or less.
        if( refSpecialSlot.ShopInfo.iIndex > 0 )
        {
            Singleton<NetworkManager>.Instance.Send_EnquipExCombo(Singleton<MyCharacter>.Instance.GetCurrentCharIndex(), refSpecialSlot.ComboID, refSpecialSlot.ixSlot);
        }
    }
    //------------------------------------------------------------
    public void OnClickUnEquipExCombo()
    {
        if( refSpecialSlot.ShopInfo.iIndex > 0 )
        {
            // Combo ID 0 asks for the slot to be cleared. The flag tells OnReceiveEquipExCombo to
            // apply an unequip.
            Singleton<NetworkManager>.Instance.Send_EnquipExCombo(Singleton<MyCharacter>.Instance.GetCurrentCharIndex(), 0, refSpecialSlot.ixSlot);
            m_bSendUnequip = true;
        }
    }
    //------------------------------------------------------------
    public void OnBuySpecialCombo()
    {
        if( refSpecialSlot != null )
        {
            // Lets the special slot react to the purchase before the window closes.
            refSpecialSlot.OnBuySpecialCombo();
        }

        Close();
    }
    //------------------------------------------------------------
    public void OnReceiveEquipExCombo()
    {
        // An unequip reply clears the stored ex-combo index to 0 and removes the combo from the
        // current character. An equip reply stores the ComboID, reapplies ex-combos and marks the
        // slot equipped in the special list.
        if( m_bSendUnequip )
        {
            int Index = refSpecialSlot.ixSlot;
            Singleton<MyCharacter>.Instance.CurrentCharInfo.SlotExComboIndex[Index] = 0;
            Singleton<MyCharacter>.Instance.UnequipExCombo(Singleton<MyCharacter>.Instance.CurrentCharacterSlot, Index);
            refSpecialSlot.UpdateComboState();
            // Reset so the next reply is read as an equip unless another unequip is sent.
            m_bSendUnequip = false;
        }
        else
        {
            Singleton<MyCharacter>.Instance.CurrentCharInfo.SlotExComboIndex[refSpecialSlot.ixSlot] = refSpecialSlot.ComboID;
            Singleton<MyCharacter>.Instance.ApplyExCombo(Singleton<MyCharacter>.Instance.CurrentCharacterSlot);
            UI.ComboTree.ComboSpecial.EquipSpecialSlot(refSpecialSlot);
        }

        Close();
    }
    //------------------------------------------------------------
    public void Execute()
    {
        // Escape handling simply closes the window.
        Close();
    }
}
