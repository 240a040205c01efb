namespace DBDefine
{
	/// <summary>
	/// Reward type in the getcharexp reply (list_Reward i_Type); the same numbers as AchieveDefine.e_RewardType.
	/// </summary>
	public enum e_EconomyType
	{
		Gold = 0,
		Powder = 1,
		Essence = 2,
		Cash = 3,
		Ticket = 4,
		Weapon_01 = 10,
		Armor_01 = 20,
		Accessory_01 = 30,
	}
}
