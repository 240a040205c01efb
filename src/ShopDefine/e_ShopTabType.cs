namespace ShopDefine
{
	/// <summary>
	/// Shop tab (Shopinfo.i_Type) a grid shows when none is given; tab types start at 1.
	/// </summary>
	public enum e_ShopTabType
	{
		Free = 1,
	}
}
