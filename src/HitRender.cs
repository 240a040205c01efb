using System.Collections;
using UnityEngine;

/// <summary>
/// Flashes the object with the battle scene's hit material for a moment when it takes a hit, then
/// puts its own materials back. Init caches the current materials, so it runs again after a
/// material change.
/// </summary>
public class HitRender : MaterialSwapRender
{
	// 히트 쉐이더 유지 시간
	const float HIT_TIME = 0.1f;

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

		StopEffect();

		m_Coroutine = StartCoroutine(Coroutine_Hit(HitMaterial));
	}

	IEnumerator Coroutine_Hit(Material HitMaterial)
	{
		SetMaterial(HitMaterial);

		yield return new WaitForSeconds(HIT_TIME);

		RestoreMaterials();
		m_Coroutine = null;
	}
}
