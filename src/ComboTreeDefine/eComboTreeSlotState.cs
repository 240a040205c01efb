namespace ComboTreeDefine
{
	/// <summary>
	/// State of a combo tree slot; None, the default, is a slot not yet resolved.
	/// </summary>
	public enum eComboTreeSlotState
	{
		None = 0,
		Locked,
		Unlockable,
		Opening,
		Usable,
		Equiped,
	}
}
