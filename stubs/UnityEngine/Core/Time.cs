// Stand-in for the Unity engine's Time: simulated time. Each frame the host advances it by a fixed
// step (Engine.FrameStep, 1/30 s); timeScale scales deltaTime and time, not realtimeSinceStartup.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static float s_Realtime;
		internal static float s_DeltaTime;
		internal static int s_FrameCount;
		static float s_TimeScale = 1f;

		public static float deltaTime => s_DeltaTime;

		public static float smoothDeltaTime => s_DeltaTime;

		public static float time => s_Time;

		public static float realtimeSinceStartup => s_Realtime;

		public static int frameCount => s_FrameCount;

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			s_Time = 0f;
			s_Realtime = 0f;
			s_DeltaTime = 0f;
			s_FrameCount = 0;
			s_TimeScale = 1f;
		}

		internal static void Advance()
		{
			s_FrameCount++;
			s_DeltaTime = Engine.FrameStep * s_TimeScale;
			s_Time += s_DeltaTime;
			s_Realtime += Engine.FrameStep;
		}
	}
}
