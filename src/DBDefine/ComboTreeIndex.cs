namespace DBDefine
{
	/// <summary>
	/// Position of a combo tree slot, taken from the digits of its table index (ComboTreeDB).
	/// </summary>
	public struct ComboTreeIndex
	{
		public int CharacterType;
		public int ConceptTab;
		public int ComboTab;
		public int SlotPosition;
	}
}
