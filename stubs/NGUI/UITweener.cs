// Stand-in for NGUI's UITweener: moves from its start to its end value over duration (after delay) in scaled time, then disables itself and runs onFinished (wired in prefabs).
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
	}

	public Method method = Method.Linear;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mElapsed = 0f;

	protected void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < delay)
			return;

		float factor = (duration > 0f) ? (mElapsed - delay) / duration : 1f;
		if (factor >= 1f)
		{
			Sample(1f, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Sample(factor, false);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mElapsed = 0f;
		Sample(0f, false);
	}

	// Applies the eased factor to the tweened value.
	protected void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn)
			val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - val));
		else if (method == Method.EaseOut)
			val = Mathf.Sin(0.5f * Mathf.PI * val);
		OnUpdate(val, isFinished);
	}

	protected virtual void OnUpdate(float factor, bool isFinished)
	{
	}

	// Finds or adds the tween on go and starts it from the beginning.
	protected static T Begin<T>(GameObject go, float duration, float delay) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.mElapsed = 0f;
		comp.duration = duration;
		comp.delay = delay;
		comp.enabled = true;
		return comp;
	}

	// A tween begun with no duration jumps to its end value at once.
	protected void FinishIfInstant()
	{
		if (duration > 0f)
			return;
		Sample(1f, true);
		enabled = false;
	}
}
