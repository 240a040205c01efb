// Stand-in for the Unity engine's TouchScreenKeyboard: the hide-input setting is kept.
namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		public static bool hideInput { get; set; }
	}
}
