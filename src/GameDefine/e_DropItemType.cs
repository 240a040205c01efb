namespace GameDefine
{
	/// <summary>
	/// Which absorb effect Menu_UI.AddMenuEffect plays for a dropped item.
	/// </summary>
	public enum e_DropItemType
	{
		DropItem_Weapon = 0,
		DropItem_Armor,
		DropItem_Acc,
	}
}
