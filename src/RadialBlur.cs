using UnityEngine;

/// <summary>
/// 방사형 흐림 효과.
/// </summary>
[ExecuteInEditMode]
public class RadialBlur : MonoBehaviour
{
    /// <summary>
    /// 효과의 강도값.
    /// </summary>
    [SerializeField]
    private float m_DefalutStrength = 5.0f;

    private float m_NewBlurStrength;

    [SerializeField]
    private float m_blurWidth = 0.5f;
    private Vector3 m_center = Vector3.zero;

    //Shader object pointers.
    private Shader m_shader;		        //the actual shader
    private Material m_material;	        //the material that gets the shader.

    private void Start()
    {
        if (m_shader == null)
            m_shader = Shader.Find("FX/RadialBlur");
    }

    public void SetCenterStrength(Vector3 center, float strength)
    {
        SetCenter(center);
        if (strength > 0.0f)
        {
            SetBlurStrength(strength);
        }
    }

    public void SetBlurStrength(float value)
    {
        m_NewBlurStrength = value;
    }
    public void SetBlurWidth(float value)
    {
        m_blurWidth = value;
    }
    public void SetCenter(Vector3 value)
    {
        m_center = value;
    }
    /// <summary>
    /// Built once on first render and then reused.
    /// </summary>
    private Material GetMaterial()
    {
        if (m_material == null)
        {
            m_material = new Material(m_shader);

            m_material.hideFlags = HideFlags.HideAndDontSave;
        }
        return m_material;
    }

    void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        var camera = GetComponent<Camera>();
        // Without a Camera on this object nothing is blitted into dest.
        if (null != camera)
        {
            //effect center.
            Vector3 GameObjVec = camera.WorldToViewportPoint(m_center);
            // A target at viewport (0.5, 0.5) gives imgW 1.0 and imgH 1.0.
            float imgW = (GameObjVec.x * 2);							    //upper left and lower right are x:0.0 and y:1.0, so adjust the value
            float imgH = (GameObjVec.y - 1) * (-2);						    //upper left and lower right are x:0.0 and y:1.0, so adjust the value

            // A strength of zero or less falls back to the serialized default. SetCenterStrength
            // skips non-positive values and keeps the last strength, so only SetBlurStrength(0)
            // restores the default.
            if (m_NewBlurStrength > 0.0f)
            {
                GetMaterial().SetFloat("_BlurStrength", m_NewBlurStrength);
            }
            else
            {
                GetMaterial().SetFloat("_BlurStrength", m_DefalutStrength);
            }
            GetMaterial().SetFloat("_BlurWidth", m_blurWidth);
            GetMaterial().SetFloat("_imgHeight", imgW);
            GetMaterial().SetFloat("_imgWidth", imgH);
            Graphics.Blit(source, dest, GetMaterial());
        }
    }
    public void SetActive(bool IsActive)
    {
        enabled = IsActive;
    }
}
