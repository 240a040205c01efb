using System.Collections;
using UnityEngine;

/// <summary>
/// Death fade: swaps the object's materials for the battle scene's death material and drives its
/// cutoff from 0 to 1 over TotalTime seconds. ChangeShader(false) puts the own materials back.
/// </summary>
public class DeathRender : MaterialSwapRender
{
	// 죽음 머터리얼의 사라짐 값
	const string FADE_PROPERTY = "_Cutoff";

	public float TotalTime { get; set; }

	public override void Init()
	{
		base.Init();

		if(TotalTime <= 0.0f)
			TotalTime = 1.0f;
	}

	//---------------------------------------------
	// 죽음 쉐이더 적용 / 해제
	//---------------------------------------------
	public void ChangeShader(bool IsDeath)
	{
		StopEffect();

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
		SetMaterial(DeathMaterial);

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
}
