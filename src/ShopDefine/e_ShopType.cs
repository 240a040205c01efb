namespace ShopDefine
{
	/// <summary>
	/// Shop kind (Shopinfo.i_Kind) of the special combos sold in the combo tree;
	/// the same value as e_ShopKind.Combo, the kind the shop grid does not display.
	/// </summary>
	public enum e_ShopType
	{
		ST_SPECIAL = 3,
	}
}
