namespace AchieveDefine
{
	/// <summary>
	/// Achievement status from the server (AchievementStatusInfo.Status: 0 ongoing, 1 ongoing reward, 2 complete).
	/// </summary>
	public enum e_AchieveStatus
	{
		Achieved = 2,
	}
}
