// Stand-in for the Unity engine's Animator: a state is the controller's clip of that name. Play and
// CrossFade start it from time 0 (a cross-fade switches at once); as in Unity (no time offset given),
// asking for the state already current keeps it where it is, and a name with no clip changes nothing.
// Each frame, after coroutines (Engine.Step), an enabled Animator on an active object advances its clip
// by the scaled deltaTime times speed; every AnimationEvent whose time is passed calls the parameterless
// method of that name on each MonoBehaviour of the Animator's GameObject (an error is logged when none
// has it). A clip (none loops) stays at its end.
// Root motion and parameter values are only kept. A blank Animator has a blank controller with no
// clips and no parameters.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		/// <summary>Animators that were given a state, ticked by the frame loop.</summary>
		static readonly List<Animator> s_Playing = new List<Animator>();

		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		readonly HashSet<string> m_Triggers = new HashSet<string>();

		// Play state, in an object Instantiate does not copy: a copy starts with no state, as in Unity.
		sealed class Playback
		{
			public string State;
			public AnimationClip Clip;
			public float Time;
			public bool Started;   // the first tick also fires events at time 0
		}
		readonly Playback m_Playback = new Playback();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
		public AnimatorControllerParameter[] parameters { get; set; } = new AnimatorControllerParameter[0];
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }

		/// <summary>The state last started by Play or CrossFade.</summary>
		internal string currentState => m_Playback.State;

		public void Play(string stateName)
		{
			Begin(stateName);
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration)
		{
			Begin(stateName);
		}

		public void SetBool(string name, bool value) => m_Bools[name] = value;
		public void SetFloat(string name, float value) => m_Floats[name] = value;
		public void SetInteger(string name, int value) => m_Ints[name] = value;
		public void SetTrigger(string name) => m_Triggers.Add(name);

		void Begin(string stateName)
		{
			AnimationClip clip = null;
			AnimationClip[] clips = runtimeAnimatorController != null ? runtimeAnimatorController.animationClips : null;
			if (clips != null)
				foreach (AnimationClip c in clips)
					if (c != null && c.name == stateName)
					{
						clip = c;
						break;
					}
			if (clip == null || (stateName == m_Playback.State && clip == m_Playback.Clip))
				return;
			m_Playback.State = stateName;
			m_Playback.Clip = clip;
			m_Playback.Time = 0f;
			m_Playback.Started = false;
			if (!s_Playing.Contains(this))
				s_Playing.Add(this);
		}

		/// <summary>Frame loop: advances every playing Animator by the scaled frame time and fires its events.</summary>
		internal static void UpdateAll()
		{
			foreach (Animator a in s_Playing.ToArray())
			{
				if (a.m_Destroyed)
				{
					s_Playing.Remove(a);
					continue;
				}
				if (a.enabled && a.m_GameObject != null && a.m_GameObject.IsLive)
					a.Advance(Time.deltaTime * a.speed);
			}
		}

		void Advance(float delta)
		{
			Playback p = m_Playback;
			AnimationClip clip = p.Clip;
			if (delta < 0f)
				delta = 0f;
			if (p.Started && delta == 0f)
				return;
			float from = p.Time;
			float to = from + delta;
			if (to > clip.length)
				to = clip.length;
			bool fromInclusive = !p.Started;
			p.Started = true;
			p.Time = to;
			Fire(clip, from, to, fromInclusive);
		}

		/// <summary>Fires the clip's events with from &lt; time (or from &lt;= time) and time &lt;= to, in time order
		/// (all of them, as Unity gathers a frame's events first, unless a receiver destroyed or deactivated the
		/// object).</summary>
		void Fire(AnimationClip clip, float from, float to, bool fromInclusive)
		{
			List<AnimationEvent> due = new List<AnimationEvent>();
			foreach (AnimationEvent e in clip.events)
				if ((fromInclusive ? e.time >= from : e.time > from) && e.time <= to)
					due.Add(e);
			foreach (AnimationEvent e in due.OrderBy(e => e.time))
			{
				if (!Engine.SendToObject(m_GameObject, e.functionName))
					Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + clip.name + "' of '" + m_GameObject.name + "' has no receiver.");
				if (m_Destroyed || !enabled || !m_GameObject.IsLive)
					return;
			}
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
	}

	[System.Serializable]
	public class AnimatorControllerParameter
	{
		public string name { get; set; } = string.Empty;
		public AnimatorControllerParameterType type { get; set; }
	}

	public enum AnimatorControllerParameterType
	{
		Float = 1,
		Int = 3,
		Bool = 4,
		Trigger = 9,
	}
}
