// Stand-in for the Unity engine's HideFlags: kept on objects, no editor to hide them from.
namespace UnityEngine
{
	[System.Flags]
	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 61,
	}
}
