/*
 * Drives one combo-tree slot widget. Init caches the icon, button, fill, state badge, label and
 * alert sprites from named children. UpdateComboTreeSlot refreshes SlotInfo against the current
 * character, then shows or hides those pieces according to the resulting state. While a slot is
 * training, UpdateOpeningSlot can be called on its own to move the fill along, and
 * ResetOpeningSlot empties it. Clicking the icon opens the combo box UI with this slot's info.
 * SlotInfo must be assigned before either update method runs.
 */
using UnityEngine;
using ComboTreeDefine;

public class ComboTree_ComboSlot : MonoBehaviour
{
	#region	// Member Variable
	private UISprite ComboIconBG;
	private UISprite ComboIcon;
	private UIButton ComboIconBtn;
	private UISprite ComboState;
	
	private UISprite ComboIconFill;
	private UILabel StateLabel;

	private UISprite Alert;		//업그래이드 가능 상태 표시

	/// <summary>
	/// Assigned from outside. OnClick ignores clicks while it is null, but UpdateComboTreeSlot and
	/// UpdateOpeningSlot read it directly.
	/// </summary>
	public ComboTreeSlotInfo SlotInfo;
	
	bool m_bInit = false;
	
    public int SlotIndex { get; set; }
    /// <summary>
    /// Init sets all four line indices to -1; nothing in this class reads them.
    /// </summary>
    public int ixLeftLine { get; set; }
    public int ixRightLine { get; set; }
    public int ixPassLine { get; set; }
    public int ixCrossLine { get; set; }
    #endregion	// Member Variable
    
    #region	// Cached Component (Awake or Start)
	void Awake()
	{
		Init();
	}
	#endregion	// Cached Component (Awake or Start)
	
	#region	// Member Method
	/// <summary>
	/// Guarded by m_bInit so the child lookups and the click binding happen once, whether Awake or
	/// an outside caller gets here first.
	/// </summary>
	public void Init()
	{
		if(m_bInit) return;
			
		ComboIconBG = GetComponent<UISprite>();
		ComboIcon = Helper.GetFindChildComponent<UISprite>(transform, "ComboIcon");
		ComboIconBtn = Helper.GetFindChildComponent<UIButton>(transform, "ComboIcon");
		
		ComboIconFill = Helper.GetFindChildComponent<UISprite>(transform, "ComboFill");
		ComboIconFill.fillAmount = 0.0f;
		
		ComboState = Helper.GetFindChildComponent<UISprite>(transform, "ComboState");
		StateLabel = Helper.GetFindChildComponent<UILabel>(transform, "StateLabel");
		StateLabel.text = string.Empty;
		
		// Unlike the other lookups, Alert uses the children variant of the helper. It starts
		// hidden, and only the Unlockable state turns it on.
		Alert = Helper.GetFindChildrenComponent<UISprite>(transform, "Sprite_Alert");
		Alert.gameObject.SetActive(false);
		

    	ixLeftLine = -1;
    	ixRightLine = -1;
    	ixPassLine = -1;
    	ixCrossLine = -1;
    	//Btn 추가
		EventDelegate ED = new EventDelegate(this, "OnClick");
		EventDelegate.Set(ComboIconBtn.onClick, ED);
    	
		// Init Complete
		m_bInit = true;
	}
	
	public void SetIcon(string strIconFileName)
	{
		// When the icon has a button, the button's sprites drive the image. Hover and normal get
		// the name, and pressed gets the "{0}_p" pattern, so "icon_a" gives "icon_a_p". Without a
		// button, the sprite name is set directly.
		if(ComboIconBtn != null)
		{
			ComboIconBtn.hoverSprite = strIconFileName;
			ComboIconBtn.normalSprite = strIconFileName;
			ComboIconBtn.pressedSprite = Helper.GetAppendString("{0}_p", strIconFileName);
		}
		else
		{
			ComboIcon.spriteName = strIconFileName;
		}
	}
	
	public void UpdateComboTreeSlot()
	{
		// State is recomputed from the current character before the switch, so each branch acts on
		// fresh state.
		SlotInfo.UpdateState(MyCharacter.Instance.CurrentCharInfo);
			
		switch(SlotInfo.State)
		{
		case eComboTreeSlotState.None:
			ComboIcon.gameObject.SetActive(false);
			ComboIconFill.gameObject.SetActive(false);
			ComboIconFill.fillAmount = 0.0f;
			ComboIconFill.color = Color.white;
			
			ComboState.gameObject.SetActive(false);
			StateLabel.text = string.Empty;
			
			// None clears every part before hiding the whole slot, so a later state that
			// reactivates it starts from an empty fill and label.
			gameObject.SetActive(false);
			
			Alert.gameObject.SetActive(false);
			break;
			
		case eComboTreeSlotState.Opening:
			gameObject.SetActive(true);
			
			ComboIcon.gameObject.SetActive(true);
			ComboIconFill.gameObject.SetActive(true);
	
			ComboState.gameObject.SetActive(true);
			ComboState.color = Color.white;
			StateLabel.text = Helper.GetUIString("Combo_Training");
			
			Alert.gameObject.SetActive(false);
			
			// Opening sets the fill from the elapsed-time rate immediately instead of waiting for
			// the next outside UpdateOpeningSlot call.
			UpdateOpeningSlot();
			break;
			
		case eComboTreeSlotState.Usable:
			gameObject.SetActive(true);
			
			ComboIcon.gameObject.SetActive(true);
			ComboIconFill.gameObject.SetActive(false);
			ComboIconFill.fillAmount = 0.0f;
	
			ComboState.gameObject.SetActive(true);
			ComboState.color = NGUIMath.HexToColor(0x40C06DFF);
			StateLabel.text = Helper.GetUIString("Combo_Usable");
			
			Alert.gameObject.SetActive(false);
			break;
			
		case eComboTreeSlotState.Equiped:
			gameObject.SetActive(true);
			
			ComboIcon.gameObject.SetActive(true);
			ComboIconFill.gameObject.SetActive(false);
			ComboIconFill.fillAmount = 0.0f;
			
			ComboState.gameObject.SetActive(true);
			ComboState.color = Color.red;
			StateLabel.text = Helper.GetUIString("Combo_Equip");
			Alert.gameObject.SetActive(false);
			break;
			
		case eComboTreeSlotState.Locked:
			gameObject.SetActive(true);
			
			ComboIcon.gameObject.SetActive(true);
			ComboIconFill.gameObject.SetActive(true);
			// Locked shows the fill fully covering the icon (fillAmount 1) with its own badge
			// color.
			ComboIconFill.fillAmount = 1;

			ComboState.gameObject.SetActive(true);
			ComboState.color = NGUIMath.HexToColor(0x8080807F);
			StateLabel.text = Helper.GetUIString("Combo_Locking");
			
			Alert.gameObject.SetActive(false);
			break;
			
		case eComboTreeSlotState.Unlockable:
			gameObject.SetActive(true);
			
			ComboIcon.gameObject.SetActive(true);
			ComboIconFill.gameObject.SetActive(false);
			ComboIconFill.fillAmount = 0.0f;
			
			ComboState.gameObject.SetActive(true);
			ComboState.color = NGUIMath.HexToColor(0x6B8FEBFF);
			StateLabel.text = Helper.GetUIString("Combo_Unlockable");
			Alert.gameObject.SetActive(true);
			break;
		}
	}
	
	public void UpdateOpeningSlot()
	{
		// The rate goes straight into fillAmount, which NGUI treats as a fraction from 0 to 1.
		float fCurrentTimeRate = SlotInfo.GetCurrentTimeRate();
		ComboIconFill.fillAmount = fCurrentTimeRate;
	}
	
	public void ResetOpeningSlot()
	{
		ComboIconFill.fillAmount = 0.0f;
	}
	
	public void OnClick()
	{
		if(SlotInfo != null)
		{
			// The box is opened first and then filled with this slot's info.
			UI.ComboTree.ComboBoxUI.Open();
			UI.ComboTree.ComboBoxUI.SetComboxInfo(SlotInfo);
		}
	}
	#endregion	// Member Method
}
