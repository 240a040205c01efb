namespace GameDefine
{
	/// <summary>
	/// Which scene SceneLoadingManager has loaded or is loading. None, the default, means no scene yet.
	/// </summary>
	public enum e_SceneType
	{
		None = 0,
		Login,
		Loding,
		Character,
		CharacterInfo,
		Battle,
		Battle_HardCore,
		Pvp,
		ComboTree,
		Shop,
	}
}
