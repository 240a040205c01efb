// Stand-in for the Unity engine's MonoBehaviour: the base of game scripts. The engine sends its
// messages (Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
// OnApplicationQuit) found by reflection, private ones too; coroutines and Invoke run on simulated time.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		/// <summary>Starts a coroutine; it runs at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (m_GameObject == null || !m_GameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, null);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.m_Owner == this)
				Engine.StopCoroutine(routine);
		}

		/// <summary>Stops the coroutines this behaviour started by that method name.</summary>
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);

		public void StopAllCoroutines() => Engine.StopCoroutines(this, null);

		/// <summary>Calls the method of that name (private too) after time seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
	}
}
