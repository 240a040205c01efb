namespace ObjectDefine
{
	/// <summary>
	/// Which window the pvpopen reply opens (Packet_PvpOpen.UIType): 1 the ranking, 2 the pvp window.
	/// </summary>
	public enum e_EnterPvp
	{
		Rank = 1,
		Normal = 2,
	}
}
