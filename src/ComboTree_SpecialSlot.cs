/*
 * Shop entry for one special combo. SetShopItem looks up the item's misc table row and copies its
 * grade icon, icon sprite and combo ID. It also maps the item type to an extra-slot index and
 * computes the ownership state shown on the label. Clicking hands the combo to the combo box UI.
 * OnBuySpecialCombo records the purchase for the current character and recomputes the state.
 */
using UnityEngine;
using ComboTreeDefine;
using ShopDefine;

public class ComboTree_SpecialSlot : MonoBehaviour
{
	// Member Variable
	private UISprite	m_GradeIcon;
	private UIButton	m_IconBGBtn;
	private UILabel		m_StateLabel;
	
    /// <summary>
    /// Set only by SetShopItem, and only after its misc row is found.
    /// </summary>
    public DBDefine.ShopItemInfo ShopInfo { get; private set; }
    public e_ExComboState ExComboState { get; private set; }
    public int ComboID { get; private set; }

    /// <summary>
    /// Filled by UpdateExSlot: ComboTreeEx_04 through _08 map to 2 through 6, and any other type
    /// leaves the previous value.
    /// </summary>
    public int ixSlot { get; private set; }
    
    private UIButton m_Btn;
    
    void Awake()
    {
    	m_GradeIcon = Helper.GetFindChildComponent<UISprite>(transform, "ComboGrade");
    	m_IconBGBtn = Helper.GetFindChildComponent<UIButton>(transform, "ComboIcon");
    	m_Btn = GetComponent<UIButton>();
    	
    	m_StateLabel = Helper.GetFindChildComponent<UILabel>(transform, "StateLabel");
    }
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void SetShopItem(DBDefine.ShopItemInfo Info)
	{
		DBDefine.MiscItemInfo miscInfo = TableManager.Instance.GetMiscItemInfo(Info.iItemIndex);
		// An unknown item index leaves the slot untouched, including any earlier ShopInfo.
		if(miscInfo == null) return;
		
		ShopInfo = Info;
		
		// A grade of 3 produces the sprite name Icon_Grade_3.
		m_GradeIcon.spriteName = Helper.GetAppendString("Icon_Grade_{0}", miscInfo.iGrade);
		m_IconBGBtn.normalSprite = miscInfo.sSIcon;
		
		ComboID = miscInfo.iComboId;
		UpdateExSlot(miscInfo.iType);
		UpdateComboState();
	}
	
	void UpdateExSlot(int SlotType)
	{
		switch(SlotType)
		{
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_04:
			ixSlot = 2;break;
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_05:
			ixSlot = 3;break;
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_06:
			ixSlot = 4;break;
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_07:
			ixSlot = 5;break;
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_08:
			ixSlot = 6;break;
		}
	}
	
	public void UpdateComboState()
	{
		ObjectDefine.BaseCharacterInfo charInfo = MyCharacter.Instance.CurrentCharInfo;
		
		// A return of -1 means the combo sits in none of the current character's extra slots.
		int ixExSlot = charInfo.GetExSlotIndex(ComboID);
		
		// The order of checks gives equipped priority over owned, and owned priority over buyable.
		if(ixExSlot != -1)
		{
			ExComboState = e_ExComboState.InUse;
		}
		else
		{
			bool bOwned = UI.ComboTree.IsExistSpecial(charInfo.CharacterUID, ComboID);
			if(bOwned)
			{
				ExComboState = e_ExComboState.Owned;
			}
			else
			{
				ExComboState = e_ExComboState.CanBuy;
			}
		}
		
		switch(ExComboState)
		{
		case e_ExComboState.InUse:
			m_StateLabel.text = Helper.GetUIString("ExComboState_InUse");
			break;
		case e_ExComboState.Owned:
			m_StateLabel.text = Helper.GetUIString("ExComboState_Owned");
			break;
		case e_ExComboState.CanBuy:
			// The buyable state reuses the Combo_Unlockable text.
			m_StateLabel.text = Helper.GetUIString("Combo_Unlockable");
			break;
		}
	}
	
	public void OnClick_ComboItem()
	{
		DBDefine.MiscItemInfo infoMisc = TableManager.Instance.GetMiscItemInfo(ShopInfo.iItemIndex);
		if(infoMisc == null) return;
		
		// Unlike UpdateExSlot, this also accepts ComboTreeEx_09; any other type ignores the click.
		switch(infoMisc.iType)
		{
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_04:
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_05:
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_06:
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_07:
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_08:
		case (int)DBDefine.e_ShopItemType.ComboTreeEx_09:
			UI.ComboTree.ComboBoxUI.SetComboxInfo(infoMisc.iComboId, this);
			break;
		}
	}
	
	public void OnBuySpecialCombo()
	{
		// Adds the combo under the current character index, then recomputes so the label moves off
		// the buyable state.
		UI.ComboTree.AddSpecial(MyCharacter.Instance.GetCurrentCharIndex(), ComboID);
		UpdateComboState();
	}
}
