/*
 * Bundles the grade, icon and background sprites of an equipped combo with its ComboTreeDefine
 * slot data.
 */
using UnityEngine;

public struct EquipedComboInfoUI
{
	public UISprite ComboGradeIcon;
	public UISprite ComboIcon;
	public UISprite ComboIconBG;
	public ComboTreeDefine.ComboTreeSlotInfo SlotInfo;
}
