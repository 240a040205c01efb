// Stand-in for the Unity engine's Graphics: nothing is drawn, so a blit does nothing.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
		}
	}
}
