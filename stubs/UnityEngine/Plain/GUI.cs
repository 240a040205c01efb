// Stand-in for the Unity engine's immediate-mode GUI: nothing is drawn. GUI.Button answers true
// once for the label the Player asked to press (PressedLabel, spaces around the label ignored).
using System;

namespace UnityEngine
{
	public static class GUI
	{
		/// <summary>Set by the host ("gui Label"); the next Button call with that label consumes it.</summary>
		public static string PressedLabel;

		public static bool Button(Rect position, string text)
		{
			string pressed = PressedLabel;
			if (pressed == null || text == null)
				return false;
			if (!string.Equals(pressed.Trim(), text.Trim(), StringComparison.Ordinal))
				return false;
			PressedLabel = null;
			return true;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
		}
	}

	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public GUIStyleState normal { get; set; } = new GUIStyleState();
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
	}
}
