namespace DBDefine
{
	/// <summary>
	/// Buff kind, from Buffinfo.i_BuffKind{n}; 0 is no buff (MyBuffInfo skips kinds not above 0).
	/// Kinds shared with e_PassiveKind have the same value, because Character_UI casts a passive kind to this type.
	/// </summary>
	public enum e_BuffKind
	{
		HpRecovery = 1,
		NoDamage = 2,
		ExpAdd = 3,
		GoldAdd = 4,
		PowderAdd = 5,
		GameSpeedUp = 6,
		ComboRateUp = 7,
		ComboRateDown = 8,
		GuardRateDown = 9,
		CounterRateDown = 10,
		AttackSpeedUp = 11,
		AttackValueUp = 12,
		HpUp = 13,
		RunSpeedUp = 14,
		CriticalRateUp = 15,
		DoubleCriticalRateUp = 16,
		Stun = 17,
	}
}
