namespace DBDefine
{
	/// <summary>
	/// Height an attack hits at, from Moveinfo.i_AttackPosType.
	/// </summary>
	public enum e_AttackPosType
	{
		All = 0,
		High,
		Middle,
		Low,
	}
}
