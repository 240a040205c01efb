using System.Collections;
using UnityEngine;

/// <summary>
/// Flashes the object with the battle scene's hit material for a moment when it takes a hit, then
/// puts its own materials back. Init caches the current materials, so it runs again after a
/// material change.
/// </summary>
public class HitRender : MonoBehaviour
{
	// 히트 쉐이더 유지 시간
	const float HIT_TIME = 0.1f;

	private Renderer[]		m_Renderers = null;
	private Material[][]	m_OriginMaterials = null;
	private Coroutine		m_Coroutine = null;

	public void Init()
	{
		// Puts back any flash still showing, so the cache holds the object's own materials.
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
		if(m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}

		RestoreMaterials();

		m_Renderers = null;
		m_OriginMaterials = null;
	}

	//---------------------------------------------
	// 히트 쉐이더 재생
	//---------------------------------------------
	public void PlayHitShader()
	{
		if(m_Renderers == null || gameObject.activeInHierarchy == false)
			return;

		Material HitMaterial = Singleton<BattleScene>.Instance.m_HitMaterial;
		if(HitMaterial == null)
			return;

		if(m_Coroutine != null)
			StopCoroutine(m_Coroutine);

		m_Coroutine = StartCoroutine(Coroutine_Hit(HitMaterial));
	}

	IEnumerator Coroutine_Hit(Material HitMaterial)
	{
		for(int i = 0; i < m_Renderers.Length; ++i)
		{
			if(m_Renderers[i] == null || m_OriginMaterials[i] == null)
				continue;

			Material[] HitMats = new Material[m_OriginMaterials[i].Length];
			for(int k = 0; k < HitMats.Length; ++k)
				HitMats[k] = HitMaterial;

			m_Renderers[i].materials = HitMats;
		}

		yield return new WaitForSeconds(HIT_TIME);

		RestoreMaterials();
		m_Coroutine = null;
	}

	void RestoreMaterials()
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
