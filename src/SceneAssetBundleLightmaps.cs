/*
 * Reapplies lightmap data stored on this component to scene renderers when it wakes. Each
 * renderer's lightmap index and scale-offset are set from its serialized entry; a missing or empty
 * list does nothing.
 */
using UnityEngine;

public class SceneAssetBundleLightmaps : MonoBehaviour
{
    [SerializeField]
    private RendererInfo[] m_RendererInfo;

    void Awake()
    {
        if (m_RendererInfo == null || m_RendererInfo.Length == 0)
            return;

        ApplyRendererInfo(m_RendererInfo);
    }

    static void ApplyRendererInfo(RendererInfo[] infos)
    {
        for (int i = 0; i < infos.Length; ++i)
        {
            var info = infos[i];
            info.renderer.lightmapIndex = info.lightmapIndex;
            info.renderer.lightmapScaleOffset = info.lightmapOffsetScale;
        }
    }

    [System.Serializable]
    struct RendererInfo
    {
        public Renderer renderer;
        public int lightmapIndex;
        public Vector4 lightmapOffsetScale;
    }
}
