// Stand-in for NGUI's EventDelegate: a callback, or a target MonoBehaviour and a method name called by reflection with its parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

// Serializable like NGUI's, so a delegate wired in a prefab view is copied by Instantiate with its
// target pointing at the copy; the copy finds its method when first run.
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// One argument of the target method, matched by position.
	public class Parameter
	{
		public object value;
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;
	MethodInfo mMethod;
	Parameter[] mParameters;
	bool mOneShot;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		Resolve();
	}

	// Finds the method and makes its parameters (at construction, or first use of a copy).
	void Resolve()
	{
		if (mParameters != null)
			return;
		mMethod = FindMethod(mTarget, mMethodName);
		int count = (mMethod != null) ? mMethod.GetParameters().Length : 0;
		mParameters = new Parameter[count];
		for (int i = 0; i < count; ++i)
			mParameters[i] = new Parameter();
	}

	public Parameter[] parameters
	{
		get { Resolve(); return mParameters; }
	}

	public void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}

		Resolve();
		if (mTarget == null || mMethod == null)
			return;

		object[] args = null;
		if (mParameters != null && mParameters.Length > 0)
		{
			args = new object[mParameters.Length];
			for (int i = 0; i < mParameters.Length; ++i)
				args[i] = mParameters[i].value;
		}

		try
		{
			mMethod.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}

	// Runs every delegate of the list; one-shot ones are removed after they ran.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;

		EventDelegate[] copy = list.ToArray();
		foreach (EventDelegate del in copy)
		{
			if (del == null)
				continue;
			if (del.mOneShot)
				list.Remove(del);
			del.Execute();
		}
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null)
			return;
		list.Clear();
		list.Add(del);
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null)
			return;

		foreach (EventDelegate del in list)
		{
			if (del != null && del.SameAs(ev))
				return;
		}

		ev.mOneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null || ev == null)
			return false;
		return list.Remove(ev);
	}

	bool SameAs(EventDelegate other)
	{
		if (ReferenceEquals(this, other))
			return true;
		if (mCallback != null || other.mCallback != null)
			return mCallback != null && mCallback.Equals(other.mCallback);
		return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName && parameters.Length == 0;
	}

	static MethodInfo FindMethod(MonoBehaviour target, string methodName)
	{
		if (ReferenceEquals(target, null) || string.IsNullOrEmpty(methodName))
			return null;

		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type type = target.GetType(); type != null; type = type.BaseType)
		{
			foreach (MethodInfo method in type.GetMethods(flags))
			{
				if (method.Name == methodName)
					return method;
			}
		}
		return null;
	}
}
