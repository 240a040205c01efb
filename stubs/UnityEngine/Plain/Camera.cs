// Stand-in for the Unity engine's Camera: nothing is rendered. Camera.main is the first enabled
// camera in an active object named "Main Camera" (Unity's MainCamera tag on its default camera),
// else the first enabled camera. Viewport points use a plain perspective projection of the
// camera's position and rotation on the fixed Screen size.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c == null || !c.enabled || !c.gameObject.activeInHierarchy)
						continue;
					string n = c.gameObject.name;
					if (n == "Main Camera" || n == "MainCamera")
						return c;
					if (first == null)
						first = c;
				}
				return first;
			}
		}

		float TanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		static float Aspect => (float)Screen.width / Screen.height;

		/// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float depth = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			float t = TanHalfFov;
			return new Vector3(
				0.5f + 0.5f * local.x / (depth * t * Aspect),
				0.5f + 0.5f * local.y / (depth * t),
				local.z);
		}

		/// <summary>The ray from the camera through a screen point (pixels, origin bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 pos)
		{
			Vector3 through = ViewportToWorldPoint(new Vector3(pos.x / Screen.width, pos.y / Screen.height, 1f));
			return new Ray(transform.position, through - transform.position);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float depth = position.z;
			float t = TanHalfFov;
			Vector3 local = new Vector3(
				(position.x - 0.5f) * 2f * depth * t * Aspect,
				(position.y - 0.5f) * 2f * depth * t,
				depth);
			return transform.position + transform.rotation * local;
		}
	}
}
