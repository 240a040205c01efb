// Stand-in for the Unity engine's LayerMask: layer names to numbers. Unity's built-in layers,
// plus the project's user layers that the code names (the project's layer settings are not part
// of the scripts, so they take the first user slots, 8 upward).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
			{ "Player", 8 },
			{ "Enemy", 9 },
			{ "Floor", 10 },
		};

		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && s_Layers.TryGetValue(layerName, out layer) ? layer : -1;
		}
	}
}
