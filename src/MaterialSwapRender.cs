using UnityEngine;

/// <summary>
/// Base of HitRender and DeathRender: Init caches the object's own materials, SetMaterial lays one
/// material over all of them, and Release stops the running effect and puts them back.
/// </summary>
public class MaterialSwapRender : MonoBehaviour
{
	protected Renderer[]	m_Renderers = null;
	protected Material[][]	m_OriginMaterials = null;
	protected Coroutine		m_Coroutine = null;

	public virtual void Init()
	{
		// Puts back an effect still showing, so the cache holds the object's own materials.
		Release();

		m_Renderers = gameObject.GetComponentsInChildren<Renderer>(true);
		if(m_Renderers == null)
			return;

		m_OriginMaterials = new Material[m_Renderers.Length][];
		for(int i = 0; i < m_Renderers.Length; ++i)
		{
			m_OriginMaterials[i] = (m_Renderers[i] != null) ? m_Renderers[i].materials : null;
		}
	}

	public void Release()
	{
		StopEffect();
		RestoreMaterials();

		m_Renderers = null;
		m_OriginMaterials = null;
	}

	protected void StopEffect()
	{
		if(m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
	}

	protected void SetMaterial(Material Mat)
	{
		for(int i = 0; i < m_Renderers.Length; ++i)
		{
			if(m_Renderers[i] == null || m_OriginMaterials[i] == null)
				continue;

			Material[] Mats = new Material[m_OriginMaterials[i].Length];
			for(int k = 0; k < Mats.Length; ++k)
				Mats[k] = Mat;

			m_Renderers[i].materials = Mats;
		}
	}

	protected void RestoreMaterials()
	{
		if(m_Renderers == null || m_OriginMaterials == null)
			return;

		for(int i = 0; i < m_Renderers.Length; ++i)
		{
			if(m_Renderers[i] != null && m_OriginMaterials[i] != null)
				m_Renderers[i].materials = m_OriginMaterials[i];
		}
	}
}
