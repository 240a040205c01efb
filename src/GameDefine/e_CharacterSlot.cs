namespace GameDefine
{
	/// <summary>
	/// Character slot number, compared with MyCharacter.CurrentCharacterSlot.
	/// </summary>
	public enum e_CharacterSlot
	{
		Lexi = 0,
	}
}
