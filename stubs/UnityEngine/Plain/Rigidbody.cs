// Stand-in for the Unity engine's Rigidbody: no physics runs; the body's settings and velocities
// are kept, forces added do nothing.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public RigidbodyInterpolation interpolation { get; set; }

		public void AddForce(Vector3 force, ForceMode mode)
		{
		}
	}

	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5,
	}

	[System.Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126,
	}

	public enum RigidbodyInterpolation
	{
		None = 0,
	}
}
