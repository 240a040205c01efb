// Stand-in for the Unity engine's SystemInfo: the device supports image effects.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static bool supportsImageEffects => true;
	}
}
