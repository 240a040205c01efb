namespace DBDefine
{
	/// <summary>
	/// One option of an item option row: e_ItemOptionType and its value. A struct, so
	/// ItemOptionInfo.Options can be filled in place.
	/// </summary>
	public struct OptionData
	{
		public int		iType;
		public float	fValue;
	}
}
