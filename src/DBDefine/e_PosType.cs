namespace DBDefine
{
	/// <summary>
	/// Owner slot of an item (CommonItem.OwnPlayer); None, below slot 0, means no owner.
	/// </summary>
	public enum e_PosType
	{
		None = -1,
	}
}
