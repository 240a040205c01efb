/*
 * Base for camera image effects: Start disables the component when the device lacks image effect
 * support or m_shader is missing or unsupported. The material property lazily builds one hidden
 * material from m_shader for subclasses.
 */
using UnityEngine;

[AddComponentMenu("")]
[RequireComponent(typeof(Camera))]
public class ImageEffectBase : MonoBehaviour
{
    [SerializeField]
    protected Shader m_shader;

    Material m_material;

    protected virtual void Start()
    {
        if (!SystemInfo.supportsImageEffects)
        {
            enabled = false;
            return;
        }

        if (!m_shader || !m_shader.isSupported)
            enabled = false;
    }

    protected Material material
    {
        get
        {
            if (m_material == null)
            {
                m_material = new Material(m_shader);
                m_material.hideFlags = HideFlags.HideAndDontSave;
            }
            return m_material;
        }
    }

    protected virtual void OnDisable()
    {
        // The material is destroyed on disable; the next material access builds a fresh one.
        if (m_material)
            DestroyImmediate(m_material);
    }
    public virtual void SetActive(bool IsActive)
    {
        enabled = IsActive;
    }
}
