namespace DBDefine
{
	/// <summary>
	/// Passive skill kind, from the passive table's i_PassiveKind; BaseCharacterInfo.PassiveSkill is keyed by it.
	/// The code reads keys 11 (attack speed, BaseSkill), 12 (attack), 13 (max HP), 14 (run speed, BattleObject),
	/// 15 (critical rate) and 16 (critical damage) directly (CharacterStackInfo).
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
