namespace GameDefine
{
	/// <summary>
	/// Map area; areas are numbered 0 to 8 (BattleModeInfo casts the index), and Max, the count, means none.
	/// </summary>
	public enum e_AreaType
	{
		Max = 9,
	}
}
