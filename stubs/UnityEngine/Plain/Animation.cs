// Stand-in for the Unity engine's legacy Animation component, AnimationClip and AnimationEvent:
// the Animation component plays nothing; an Animator plays clips and fires their events (see Animator).
// A clip with no file behind it lasts a fixed 1 second and does not loop.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public AnimationClip clip { get; set; }
	}

	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		/// <summary>Length in seconds: a placeholder clip lasts 1 second.</summary>
		public float length { get; } = 1f;

		/// <summary>A copy of the clip's events, as Unity hands out.</summary>
		public AnimationEvent[] events => m_Events.ToArray();

		public void AddEvent(AnimationEvent evt)
		{
			m_Events.Add(evt);
		}
	}

	public class AnimationEvent
	{
		public string functionName { get; set; } = string.Empty;
		public float time { get; set; }
	}
}
