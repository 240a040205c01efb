// Stand-in for the Unity engine's AssetBundle: the patch server's bundles carry no art, so a bundle
// answers LoadAsset by the same rule as Resources: a file of that name under Resources (text asset or
// prefab view) or else a blank placeholder of the type asked for (without a type, the bundle's name
// picks it: materials_* Material, texture Texture2D, sound AudioClip, font Font, else GameObject).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly List<Object> m_Loaded = new List<Object>();
		bool m_Unloaded;

		internal AssetBundle()
		{
		}

		/// <summary>A bundle from downloaded bytes (WWW.assetBundle); bundleName (the file name in the URL) picks untyped placeholder kinds.</summary>
		internal static AssetBundle FromBytes(byte[] bytes, string bundleName = null)
		{
			AssetBundle bundle = new AssetBundle();
			bundle.name = bundleName ?? string.Empty;
			return bundle;
		}

		public Object LoadAsset(string name) => LoadAsset(name, null);

		public Object LoadAsset(string name, Type type)
		{
			if (m_Unloaded || string.IsNullOrEmpty(name))
				return null;
			Object asset = Resources.LoadAsset("bundle" + m_InstanceId + ":" + name.ToLowerInvariant(), name, Resources.FilesNamed(name), type, GuessType);
			if (asset != null && !m_Loaded.Contains(asset))
				m_Loaded.Add(asset);
			return asset;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			m_Unloaded = true;
			if (unloadAllLoadedObjects)
				foreach (Object o in m_Loaded)
					DestroyImmediate(o);
			m_Loaded.Clear();
		}

		Type GuessType()
		{
			string n = name.ToLowerInvariant();
			if (n.StartsWith("materials"))
				return typeof(Material);
			if (n.StartsWith("texture"))
				return typeof(Texture2D);
			if (n.StartsWith("sound"))
				return typeof(AudioClip);
			if (n.StartsWith("font"))
				return typeof(Font);
			return typeof(GameObject);
		}
	}
}
