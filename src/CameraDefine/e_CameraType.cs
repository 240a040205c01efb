namespace CameraDefine
{
	/// <summary>
	/// Camera shot; each name is the child of Camera_Info that holds it (CameraManager looks up Main0 to Count).
	/// Numbered shots are consecutive because CameraManager adds an offset to Main0, Action0, ActionMirror0, Run0,
	/// Win0 and Lose0; Main0 to Main2 must stay together for its range check.
	/// </summary>
	public enum e_CameraType
	{
		None = 0,
		Main0,
		Main1,
		Main2,
		Main0_r,
		Action0,
		Action1,
		Action2,
		Action3,
		Action4,
		Action5,
		Action6,
		Action7,
		Action8,
		ActionMirror0,
		ActionMirror1,
		Run0,
		Run1,
		Win0,
		Win1,
		Win2,
		Lose0,
		Lose1,
		Lose2,
		Change,
		Count,
	}
}
