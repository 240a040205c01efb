namespace DBDefine
{
	/// <summary>
	/// Attack shape, from Moveinfo.i_AttackShape. The code names no value.
	/// </summary>
	public enum e_AttackType
	{
	}
}
