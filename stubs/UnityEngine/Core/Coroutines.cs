// Stand-in for the Unity engine's yield instructions: YieldInstruction, Coroutine (a running
// coroutine, which another coroutine can wait for), WaitForSeconds (scaled simulated time),
// WaitForSecondsRealtime (unscaled simulated time), CustomYieldInstruction and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_MethodName;   // set only for coroutines started by name
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;         // what the innermost routine yielded
		internal int m_WaitFrame;       // frame of that yield
		internal float m_WaitUntil;     // WaitForSeconds / Realtime end
		internal bool m_Done;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public class CustomYieldInstruction : IEnumerator
	{
		/// <summary>True while the coroutine that yielded this must keep waiting.</summary>
		public virtual bool keepWaiting => false;

		public object Current => null;

		public bool MoveNext() => keepWaiting;

		public virtual void Reset()
		{
		}
	}

	public sealed class WaitForSecondsRealtime : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSecondsRealtime(float time)
		{
			m_Seconds = time;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;

		public virtual bool isDone => m_IsDone;
	}
}
