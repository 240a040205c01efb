namespace AchieveDefine
{
	/// <summary>
	/// Reward type in reward lists (i_Type), the numbers written beside each case in Packet_RewardAchievement.
	/// </summary>
	public enum e_RewardType
	{
		Gold = 0,
		Powder_Offense = 1,
		Essence = 2,
		Cash = 3,
		Ticket = 4,
		Weapon = 10,
		Armor = 20,
		Acce = 30,
	}
}
