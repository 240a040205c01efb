/*
 * Works out how long a spawned effect lasts from its particle systems, legacy animations and
 * animator clips. Once that time has passed, it hands the effect back to EffectManager by instance
 * id. Init must run first so that the cached object and m_MaxTime are set. LifeDestory then
 * schedules the release and StopLifeDestory cancels it. If any particle system loops, the whole
 * effect counts as looping and is never scheduled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DBDefine;

public class BaseEffect : MonoBehaviour
{
	GameObject thisGameObject;

	public bool IsLoop
	{
		get;
		set;
	}

	/// <summary>
	/// Longest length found so far, in seconds; each Calc method only ever raises it.
	/// </summary>
	float m_MaxTime = 0.0f;

	// Use this for initialization
	public 	void	Init()
	{
		thisGameObject = gameObject;
		IsLoop = false;

		SetDuringTime();
	}

	void	SetDuringTime()
	{
		ParticleSystem Pt = thisGameObject.GetComponent<ParticleSystem>();
		CalcParticleLength(Pt);
		if( IsLoop == true )
			return;

		// GetComponentsInChildren also returns the root's own components, so the root is checked a
		// second time; the maximum does not change.
		ParticleSystem[] Pts = thisGameObject.GetComponentsInChildren<ParticleSystem>();
		foreach( ParticleSystem p in Pts )
		{
			CalcParticleLength(p);
			if( IsLoop == true )
				return;
		}
		
		Animation Ani = thisGameObject.GetComponent<Animation>();
		CalcAnimationLength(Ani);
		Animation[] Anis = thisGameObject.GetComponentsInChildren<Animation>();
		foreach(Animation a in Anis)
		{
			CalcAnimationLength(a);
		}

		Animator AniTor = thisGameObject.GetComponent<Animator>();
		CalcAnimatorLength(AniTor);
		Animator[] AniTors = thisGameObject.GetComponentsInChildren<Animator>();
		foreach( Animator a in AniTors )
		{
			CalcAnimatorLength(a);
		}
	}

	void	CalcParticleLength(ParticleSystem Pt)
	{
		if( Pt != null )
		{
			IsLoop = Pt.main.loop;
			if( IsLoop == true )
				return;

			// A non-looping system ends when emission stops and its longest-lived particle dies;
			// for example, a duration of 2 plus a max lifetime of 1.5 gives 3.5 s.
			float fTime = Pt.main.duration + Pt.main.startLifetime.constantMax;
			if( fTime > m_MaxTime )
				m_MaxTime = fTime;
		}
	}

	void	CalcAnimationLength(Animation Ani)
	{
		if(Ani != null && Ani.clip != null )
		{
			if( Ani.clip.length > m_MaxTime )
				m_MaxTime = Ani.clip.length;
		}
	}

	void	CalcAnimatorLength(Animator Ani)
	{
		if(Ani != null)
		{
			AnimationClip[] chp = Ani.runtimeAnimatorController.animationClips;

			foreach(AnimationClip p in chp)
			{
				if( p != null )
				{
					if( p.length > m_MaxTime )
						m_MaxTime = p.length;
				}
			}
		}
	}

	// objectpoolmangaer pool에 들어 갈때 start를 타게 될 가능성이 존재함.
	public void LifeDestory()
	{
		if( IsLoop == false )
		{
			m_Coroutine = StartCoroutine(Coroutine_EffectEnd());
		}
	}

	Coroutine m_Coroutine = null;
	public void StopLifeDestory()
	{
		if( m_Coroutine != null )
		{
			StopCoroutine(m_Coroutine);
			m_Coroutine = null;
		}
	}

	IEnumerator Coroutine_EffectEnd()
	{
		// Waits the computed length, which is 0 if no particle, animation or animator was found.
		yield return new WaitForSeconds(m_MaxTime);
		Singleton<EffectManager>.Instance.Destory(thisGameObject.GetInstanceID());
	}
}
