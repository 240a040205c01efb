// Stand-in for the Unity engine's Input and KeyCode: keys pressed by the host (Engine.PressKey) are
// down for one frame. No touches or mouse: the host has no pointer.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		/// <summary>True during the frame the key was pressed.</summary>
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);

		/// <summary>True while the key is held (a host press holds it for one frame).</summary>
		public static bool GetKey(KeyCode key) => s_Down.Contains(key);

		/// <summary>The host has no pointer: no button is ever down.</summary>
		public static bool GetMouseButtonDown(int button) => false;

		public static bool GetMouseButton(int button) => false;

		public static Vector3 mousePosition => Vector3.zero;

		internal static void Queue(KeyCode key) => s_Queued.Add(key);

		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Down.UnionWith(s_Queued);
			s_Queued.Clear();
		}

		internal static void EndFrame() => s_Down.Clear();

		internal static void Reset()
		{
			s_Queued.Clear();
			s_Down.Clear();
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
