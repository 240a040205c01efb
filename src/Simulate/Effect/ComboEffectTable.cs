using UnityEngine;
using System;

namespace Simulate.Effect
{
	[Serializable]
	public class BaseEffect
	{
		public GameObject m_Effect;
		public int m_PlaySocket;
		/// <summary>
		/// When true the effect is parented to its socket.
		/// </summary>
		public bool IsAttach = false;       // 부모 자식관계 필요시 사용 여부
		public bool IsPlay = true; // 이펙트 실행 여부

		public virtual void Init()
		{
			IsPlay = true;
			m_Effect = null;
			m_PlaySocket = 0;
			IsAttach = false;
		}
	}

	[Serializable]
	public class HitEffect : BaseEffect
	{		
		/// <summary>
		/// Guards against the hit effect firing again while already playing.
		/// </summary>
		public bool IsthisPlay = false;	// 동작여부 체크 플레이 중 재생 방지
		/// <summary>
		/// Frame offset from the reference point at which the effect fires.
		/// </summary>
		public int m_FrameCount = 0;	// 기준과 실행될 프레임 수
		public override void Init()
		{
			base.Init();
			IsthisPlay = false;
			m_FrameCount = 0;
		}
	}

    [Serializable]
    public class UseEffect : BaseEffect
    {
        public int m_FrameCount = 0;	// 기준과 실행될 프레임 수
        public override void Init()
        {
            base.Init();
            m_FrameCount = 0;
        }
    }

	[Serializable]
	public class MoveSimpleInfo
	{
		public AnimationClip PlayAniClip;
		public float m_ClipLength;

        public UseEffect m_UseEffect;
		public HitEffect m_HitEffect;
	}

}
