using System.Collections;
using UnityEngine;

/// <summary>
/// Death fade: swaps the object's materials for the battle scene's death material and drives its
/// cutoff from 0 to 1 over TotalTime seconds. ChangeShader(false) puts the own materials back.
/// </summary>
public class DeathRender : MonoBehaviour
{
	// 죽음 머터리얼의 사라짐 값
	const string FADE_PROPERTY = "_Cutoff";

	public float TotalTime { get; set; }

	private Renderer[]		m_Renderers = null;
	private Material[][]	m_OriginMaterials = null;
	private Coroutine		m_Coroutine = null;

	public void Init()
	{
		// Puts back a fade still showing, so the cache holds the object's own materials.
		Release();

		if(TotalTime <= 0.0f)
			TotalTime = 1.0f;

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
		ChangeShader(false);

		m_Renderers = null;
		m_OriginMaterials = null;
	}

	//---------------------------------------------
	// 죽음 쉐이더 적용 / 해제
	//---------------------------------------------
	public void ChangeShader(bool IsDeath)
	{
		if(m_Coroutine != null)
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}

		if(IsDeath == false)
		{
			RestoreMaterials();
			return;
		}

		if(m_Renderers == null || gameObject.activeInHierarchy == false)
			return;

		Material DeathMaterial = Singleton<BattleScene>.Instance.m_DeathMaterial;
		if(DeathMaterial == null)
			return;

		m_Coroutine = StartCoroutine(Coroutine_Death(DeathMaterial));
	}

	IEnumerator Coroutine_Death(Material DeathMaterial)
	{
		for(int i = 0; i < m_Renderers.Length; ++i)
		{
			if(m_Renderers[i] == null || m_OriginMaterials[i] == null)
				continue;

			Material[] DeathMats = new Material[m_OriginMaterials[i].Length];
			for(int k = 0; k < DeathMats.Length; ++k)
				DeathMats[k] = DeathMaterial;

			m_Renderers[i].materials = DeathMats;
		}

		float fTime = 0.0f;
		while(fTime < TotalTime)
		{
			DeathMaterial.SetFloat(FADE_PROPERTY, fTime / TotalTime);
			yield return null;
			fTime += Time.deltaTime;
		}

		DeathMaterial.SetFloat(FADE_PROPERTY, 1.0f);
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
