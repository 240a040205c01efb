namespace ShopDefine
{
	/// <summary>
	/// Misc item type of an extra combo; Shop_Item maps EX_SKILL_1 to 5 onto slots 2 to 6.
	/// Same values as DBDefine.e_ShopItemType.ComboTreeEx_04 to 08.
	/// </summary>
	public enum e_ExCombo_SlotType
	{
		EX_SKILL_1 = 4,
		EX_SKILL_2,
		EX_SKILL_3,
		EX_SKILL_4,
		EX_SKILL_5,
	}
}
