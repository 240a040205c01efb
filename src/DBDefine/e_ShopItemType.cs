namespace DBDefine
{
	/// <summary>
	/// Misc item type (MiscInfo.i_Type) of the special combos. Types 04 to 08 are the same values as
	/// ShopDefine.e_ExCombo_SlotType.EX_SKILL_1 to 5, since both map to extra-combo slots 2 to 6.
	/// </summary>
	public enum e_ShopItemType
	{
		ComboTreeEx_04 = 4,
		ComboTreeEx_05 = 5,
		ComboTreeEx_06 = 6,
		ComboTreeEx_07 = 7,
		ComboTreeEx_08 = 8,
		ComboTreeEx_09 = 9,
	}
}
