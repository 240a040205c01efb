namespace GameDefine
{
	/// <summary>
	/// Index into BaseCharacterInfo.SlotExComboIndex. The shop's special combos go to slots 2 to 6
	/// (Shop_Item, ComboTree_SpecialSlot), which are the air, knock-back, knock-down, win and lose slots.
	/// </summary>
	public enum e_ExComboBoxSlotType
	{
		CounterAction = 0,
		FinishAction,
		AirCombo,
		KnockBack,
		KnockDown,
		Win,
		Lose,
		MaxType,
	}
}
