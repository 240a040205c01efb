namespace GameDefine
{
	/// <summary>
	/// Account link type, the value GameManager.TryConnectType holds and the server receives as i_Type.
	/// </summary>
	public enum e_SnsType
	{
		Facebook = 1,
		Google = 2,
	}
}
