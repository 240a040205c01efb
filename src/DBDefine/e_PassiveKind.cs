namespace DBDefine
{
	/// <summary>
	/// Passive skill kind, from the passive table's i_PassiveKind; BaseCharacterInfo.PassiveSkill is keyed by it.
	/// </summary>
	public enum e_PassiveKind
	{
		HpRecovery = 1,
		NoDamage = 2,
		ExpAdd = 3,
		GoldAdd = 4,
		PowderAdd = 5,
		AttackSpeedUp = 11,
		AttackValueUp = 12,
		HpUp = 13,
		RunSpeedUp = 14,
		CriticalRateUp = 15,
		DoubleCriticalRateUp = 16,
	}
}
