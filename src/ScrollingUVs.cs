/*
 * Scrolls a texture on one of this object's materials at a constant UV speed, adding the smoothed
 * frame time each frame.
 */
using UnityEngine;

[AddComponentMenu("FXComponent/ScrollingUVs")]
public class ScrollingUVs : MonoBehaviour
{
	public string textureName = "_MainTex";
	public float XSpeed = 1.0f;
	public float YSpeed = 0.0f;
	Vector2 uvOffset = Vector2.zero;
	public int materialIndex = 0;
	Renderer m_Renderer;


	void Awake()
	{
		m_Renderer = GetComponent<Renderer>();
	}
	
	void LateUpdate() 
	{
		uvOffset.x += ((XSpeed * Time.smoothDeltaTime));
		uvOffset.y += ((YSpeed * Time.smoothDeltaTime));
		if (m_Renderer != null && m_Renderer.enabled)
		{
			// Renderer.materials gives this renderer its own material copies, so other objects
			// sharing the material do not scroll.
			m_Renderer.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}
	}
}
