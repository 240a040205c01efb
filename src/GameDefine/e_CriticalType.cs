namespace GameDefine
{
	/// <summary>
	/// Index of the damage text in Panel_BattleInfo (0 to 2), the same number SetDamage receives.
	/// </summary>
	public enum e_CriticalType
	{
		Normal = 0,
		CRITICAL,
		CRITICAL_2X,
	}
}
