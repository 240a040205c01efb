namespace ObjectDefine
{
	/// <summary>
	/// Whose character info Menu_UI asks MyCharacter for; Player is slot 0.
	/// </summary>
	public enum e_CharacterType
	{
		Player = 0,
	}
}
