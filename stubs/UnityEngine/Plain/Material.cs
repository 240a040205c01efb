// Stand-in for the Unity engine's Material: nothing is drawn; the shader and the values set on
// it are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_TextureScales = new Dictionary<string, Vector2>();

		/// <summary>A blank material (a placeholder for one the game ships as art).</summary>
		public Material()
		{
			shader = Shader.Find("Standard");
		}

		public Material(Shader shader)
		{
			if (ReferenceEquals(shader, null))
				throw new ArgumentNullException(nameof(shader));
			this.shader = shader;
			name = string.Empty;
		}

		public Shader shader { get; set; }

		public void SetFloat(string name, float value) => m_Floats[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => m_TextureOffsets[name] = value;
		public void SetTextureScale(string name, Vector2 value) => m_TextureScales[name] = value;

		internal static Material CreateDefault()
		{
			var m = new Material();
			m.name = "Default-Material";
			return m;
		}

		/// <summary>The renderer's own copy, named as Unity names instances.</summary>
		internal Material CreateInstance()
		{
			var m = new Material(shader);
			m.name = name + " (Instance)";
			m.m_Floats = new Dictionary<string, float>(m_Floats);
			m.m_TextureOffsets = new Dictionary<string, Vector2>(m_TextureOffsets);
			m.m_TextureScales = new Dictionary<string, Vector2>(m_TextureScales);
			return m;
		}
	}
}
