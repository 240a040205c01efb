// Stand-in for the Unity engine's Physics: no physics runs. The layer pairs told to ignore each
// other are kept. A ray cast hits only the ground: a level floor at world height 0 seen from
// above (the scenes' floor colliders are not part of the scripts, and the code lifts a point
// until a downward ray finds ground). No other collider is hit, except that a pointer ray during a
// host touch (Engine.Touch) hits the touched object.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		static readonly HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			var key = layer1 <= layer2 ? (layer1, layer2) : (layer2, layer1);
			if (ignore)
				s_Ignored.Add(key);
			else
				s_Ignored.Remove(key);
		}

		/// <summary>A pointer ray: during a touch (Engine.Touch) it hits the touched object; else the ground.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			Transform touched = Input.Touched;
			if (touched != null)
			{
				hitInfo = new RaycastHit { transform = touched };
				return true;
			}
			return Raycast(ray.origin, ray.direction, out hitInfo);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return origin.y >= 0f && direction.y < 0f;
		}
	}

	public struct RaycastHit
	{
		/// <summary>The collider's transform: null for the ground, which is no object.</summary>
		public Transform transform { get; set; }
	}
}
