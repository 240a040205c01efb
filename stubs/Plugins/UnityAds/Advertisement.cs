// Stand-in for Unity Ads (UnityEngine.Advertisements): ads are not rebuilt. Once Initialize has been called an ad is
// always ready, and Show plays it to the end at once, calling resultCallback with ShowResult.Finished before it returns.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool debugMode { get; set; }

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return initialized;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Debug.Log("Unity Ads stand-in: ad " + (placementId ?? "default") + " shown to the end");
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Finished);
		}
	}
}
