// Stand-in for the Unity engine's Random: Range with Unity's bounds (ints exclude the maximum,
// floats include it). InitState seeds it, so a run can be repeated.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static void InitState(int seed)
		{
			s_Random = new System.Random(seed);
		}

		public static int Range(int min, int max)
		{
			if (max > min)
				return s_Random.Next(min, max);
			if (max == min)
				return min;
			// min above max: Unity returns a value in (max, min].
			return s_Random.Next(max + 1, min + 1);
		}

		public static float Range(float min, float max)
		{
			// A draw in [0, 1] inclusive, so the maximum itself can come up.
			double t = s_Random.Next(0, 16777217) / 16777216.0;
			return (float)(min + (max - min) * t);
		}
	}
}
