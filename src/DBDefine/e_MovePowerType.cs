namespace DBDefine
{
	/// <summary>
	/// How hard an action unit pushes and shakes, from Actioninfo.i_PowerType{n}.
	/// </summary>
	public enum e_MovePowerType
	{
		None = 0,
		Low,
		Middle,
		High,
	}
}
