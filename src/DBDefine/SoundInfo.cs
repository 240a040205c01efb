namespace DBDefine
{
	/// <summary>
	/// The sound a move plays and when (Moveinfo s_UseSound, i_UseSoundFrame / 30).
	/// </summary>
	public struct SoundInfo
	{
		public string	strName;
		public float	fFrameTime;
	}
}
