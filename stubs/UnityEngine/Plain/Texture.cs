// Stand-in for the Unity engine's textures and Font: blank assets, nothing is drawn.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class RenderTexture : Texture
	{
	}

	public class Font : Object
	{
	}
}
