namespace GameDefine
{
	/// <summary>
	/// Index into Panel_PlayerAttackInfo's texts, in the order its Awake fills them (0 to 6).
	/// None lies outside that range, so SetActiveFx(None) resets every text.
	/// </summary>
	public enum e_ActionTextDefine
	{
		None = -1,
		Basic = 0,
		Counter,
		Finish,
		Air,
		KnockBack,
		KnockDown,
		ComboBreak,
		NumTextDefine,
	}
}
