// Stand-in for the Unity engine's Mesh: no geometry; the bind poses are kept.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
	}
}
