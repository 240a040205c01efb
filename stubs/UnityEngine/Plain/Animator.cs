// Stand-in for the Unity engine's Animator: nothing is played; the state asked for, the speed,
// root motion and parameter values are kept. A blank Animator has a blank controller with no
// clips and no parameters.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, int> m_Ints = new Dictionary<string, int>();
		readonly HashSet<string> m_Triggers = new HashSet<string>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();
		public AnimatorControllerParameter[] parameters { get; set; } = new AnimatorControllerParameter[0];
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }

		/// <summary>The state last started by Play or CrossFade.</summary>
		internal string currentState { get; private set; }

		public void Play(string stateName)
		{
			currentState = stateName;
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration)
		{
			currentState = stateName;
		}

		public void SetBool(string name, bool value) => m_Bools[name] = value;
		public void SetFloat(string name, float value) => m_Floats[name] = value;
		public void SetInteger(string name, int value) => m_Ints[name] = value;
		public void SetTrigger(string name) => m_Triggers.Add(name);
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
