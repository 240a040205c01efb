// Stand-in for NGUI's RealTime: unscaled time since start.
using UnityEngine;

public static class RealTime
{
	public static float time
	{
		get { return Time.realtimeSinceStartup; }
	}
}
