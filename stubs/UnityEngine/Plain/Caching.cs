// Stand-in for the Unity engine's Caching (the asset bundle cache): always ready; cleaning it
// has nothing to remove.
namespace UnityEngine
{
	public static class Caching
	{
		public static bool ready => true;

		public static bool CleanCache() => true;
	}
}
