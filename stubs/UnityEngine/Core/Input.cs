// Stand-in for the Unity engine's Input and KeyCode: keys pressed by the host (Engine.PressKey) are
// down for one frame. The host has no pointer; a touch on an object (Engine.Touch) holds the first
// mouse button down for one frame, and a pointer ray cast during it hits that object (Physics).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		/// <summary>True during the frame the key was pressed.</summary>
		public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);

		static Transform s_QueuedTouch;

		/// <summary>The object touched this frame, null when there is no touch.</summary>
		internal static Transform Touched { get; private set; }

		/// <summary>Button 0 is down during the frame of a touch; no other button ever is.</summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && Touched != null;

		public static bool GetMouseButton(int button) => button == 0 && Touched != null;

		public static Vector3 mousePosition => Vector3.zero;

		internal static void Queue(KeyCode key) => s_Queued.Add(key);

		internal static void QueueTouch(Transform target) => s_QueuedTouch = target;

		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Down.UnionWith(s_Queued);
			s_Queued.Clear();
			Touched = s_QueuedTouch;
			s_QueuedTouch = null;
		}

		internal static void EndFrame()
		{
			s_Down.Clear();
			Touched = null;
		}

		internal static void Reset()
		{
			s_Queued.Clear();
			s_Down.Clear();
			s_QueuedTouch = null;
			Touched = null;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}
}
