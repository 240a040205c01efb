/// <summary>
/// GameOption's enums. Both are stored in PlayerPrefs as their int value ("Language",
/// "FPSLimitType"), so the values must not change.
/// </summary>
public partial class GameOption
{
	/// <summary>
	/// The one language enum: the stored "Language" int is this value, and Max (4, the stored
	/// default) means no language chosen yet.
	/// </summary>
	public enum e_Language
	{
		Kor = 0,
		Eng,
		China,
		Jpn,
		Max,
	}

	/// <summary>
	/// In the order of the option buttons (60, 45, 30, 24); the stored default 2 is the 30 FPS limit.
	/// </summary>
	public enum e_FPSLimitType
	{
		UnLimit = 0,
		FPS45Limit,
		FPS30Limit,
		FPS24Limit,
	}
}
