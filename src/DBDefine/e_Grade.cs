namespace DBDefine
{
	/// <summary>
	/// Item grades that get their own effect (Menu_UI.PlayItemGradeEffect plays UiFx_Star5/6/7_Fx).
	/// </summary>
	public enum e_Grade
	{
		Sun = 5,
		Sky = 6,
		Star = 7,
	}
}
