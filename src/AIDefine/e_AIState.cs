namespace AIDefine
{
	/// <summary>
	/// State of a battle object's AI (SimpleAIController.CurState); None, the default, runs nothing.
	/// </summary>
	public enum e_AIState
	{
		None = 0,
		BattleWait,
		Run,
		MonBackWalk,
		Action,
		Action_KnockUp,
		Action_KnockDown,
		Action_KnockBack,
		Skill,
		Skill_End,
		Skill_Normal,
		Skill_Normal_End,
		Skill_Counter,
		Skill_Counter_End,
		Skill_Finish,
		Skill_Finish_End,
		Skill_Knock,
		Skill_Knock_End,
		Defence,
		GuardUpper,
		GuardLower,
		Damage,
		Abnormal_KnockUpFront,
		Abnormal_KnockDownBack,
		Abnormal_KnockBackBack,
		Death,
		StageEnd,
	}
}
