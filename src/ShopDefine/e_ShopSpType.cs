namespace ShopDefine
{
	/// <summary>
	/// Tab label index in Panel_ComboSpecial (TypeLabel0 to TypeLabel3).
	/// </summary>
	public enum e_ShopSpType
	{
		AirialCombo = 0,
		ChaseCombo,
		GroundCombo,
		Emotion,
	}
}
