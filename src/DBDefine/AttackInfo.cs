namespace DBDefine
{
	/// <summary>
	/// The attack part of a move (Moveinfo). A struct, so MovingInfo.AtkInfo is filled in place.
	/// </summary>
	public struct AttackInfo
	{
		/// <summary>
		/// Distance band to the target, f_AttackPossibleRangeMin/Max.
		/// </summary>
		public struct Range
		{
			public float fMin;
			public float fMax;
		}

		public e_AttackType		eType;
		public e_AttackPosType	ePosType;
		public int				iTargetStatus;
		public Range			AttackPossibleRange;
		public float			fDmagePossibleDistance;
		/// <summary>
		/// Seconds from the start of the move to the hit.
		/// </summary>
		public float			fAttackTime;
	}
}
