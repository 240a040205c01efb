namespace GameDefine
{
	/// <summary>
	/// The five combo box slots, used as array indices (MyAccount keeps 5 of each).
	/// Max, End, MaxType and NumSlotType are all the slot count, 5.
	/// </summary>
	public enum e_ComboBoxSlotType
	{
		Slot0 = 0,
		Slot1,
		Slot2,
		Slot3,
		Slot4,
		Max,
		End = Max,
		MaxType = Max,
		NumSlotType = Max,
	}
}
