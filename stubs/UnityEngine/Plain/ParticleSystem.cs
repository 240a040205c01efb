// Stand-in for the Unity engine's ParticleSystem: nothing is emitted. Its main module keeps
// duration, looping and start lifetime; a blank system is a one-shot of 1 second duration and
// 1 second lifetime.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float m_Duration = 1f;
		bool m_Loop;
		MinMaxCurve m_StartLifetime = new MinMaxCurve(1f);

		public MainModule main => new MainModule(this);

		public struct MainModule
		{
			readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem system)
			{
				m_System = system;
			}

			public float duration
			{
				get { return m_System.m_Duration; }
				set { m_System.m_Duration = value; }
			}

			public bool loop
			{
				get { return m_System.m_Loop; }
				set { m_System.m_Loop = value; }
			}

			public MinMaxCurve startLifetime
			{
				get { return m_System.m_StartLifetime; }
				set { m_System.m_StartLifetime = value; }
			}
		}

		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant)
			{
				constantMax = constant;
			}

			public float constantMax { get; set; }

			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}
	}
}
