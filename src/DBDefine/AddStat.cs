namespace DBDefine
{
	/// <summary>
	/// One grade's extra reinforce stat (ItemVarinfo i_AddStatGrade{n}, i_AddStatLv{n},
	/// f_AddStatVarLv{n}). A struct, so ItemVarInfo.sAddStat can be filled in place.
	/// </summary>
	public struct AddStat
	{
		public int		iAddStatGrade;
		public int		iAddStatLv;
		public float	fAddStatVarLv;
	}
}
