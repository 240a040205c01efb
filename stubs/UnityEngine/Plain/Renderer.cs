// Stand-in for the Unity engine's renderers: nothing is drawn. A renderer keeps its materials
// (a blank one has one blank material), lightmap and shadow settings; reading `materials` hands
// out the renderer's own copies named "<name> (Instance)", as Unity does.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials;
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
		public bool receiveShadows { get; set; } = true;
		public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

		Material[] Shared
		{
			get
			{
				if (m_Materials == null)
					m_Materials = new Material[] { Material.CreateDefault() };
				return m_Materials;
			}
		}

		public Material sharedMaterial
		{
			get
			{
				Material[] shared = Shared;
				return shared.Length > 0 ? shared[0] : null;
			}
			set
			{
				Material[] shared = (Material[])Shared.Clone();
				if (shared.Length > 0)
					shared[0] = value;
				else
					shared = new Material[] { value };
				m_Materials = shared;
			}
		}

		public Material[] materials
		{
			get
			{
				if (!m_Instanced)
				{
					// A new array, so a copy of this renderer made before keeps its own.
					Material[] instances = (Material[])Shared.Clone();
					for (int i = 0; i < instances.Length; i++)
					{
						if (instances[i] != null)
							instances[i] = instances[i].CreateInstance();
					}
					m_Materials = instances;
					m_Instanced = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set
			{
				m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
				m_Instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		/// <summary>A blank renderer has a blank mesh.</summary>
		public Mesh sharedMesh { get; set; } = new Mesh();
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off = 0,
		On = 1,
	}
}
