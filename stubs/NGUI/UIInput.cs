// Stand-in for NGUI's UIInput: keeps the typed value and default text, runs onChange when the value changes and onSubmit on Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mValue = "";
	string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string newValue = value ?? "";
			if (mValue == newValue)
				return;
			mValue = newValue;
			EventDelegate.Execute(onChange);
		}
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; }
	}

	// What the keyboard's return key does: runs onSubmit with the current value.
	public void Submit()
	{
		EventDelegate.Execute(onSubmit);
	}
}
