// Stand-in for the Unity engine's Light: nothing is lit; type, shadows and culling mask are kept.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public LightShadows shadows { get; set; } = LightShadows.None;
		public int cullingMask { get; set; } = -1;
	}

	public enum LightType
	{
		Directional = 1,
		Point = 2,
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
	}
}
