/// <summary>
/// Which icon sprite (Icon0 to Icon6) a shop row shows; Max is the count and means none.
/// </summary>
public enum e_IconSlotKind
{
	Weapon = 0,
	Armor,
	Accessory,
	Buff,
	Money,
	Misc,
	Combo,
	Max,
}
