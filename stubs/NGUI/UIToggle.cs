// Stand-in for NGUI's UIToggle: keeps its value and runs onChange whenever the value changes. Toggles of the
// same non-zero group are a radio group: turning one on turns the others off first, each with its onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public int group = 0;

	bool mValue = false;

	public bool value
	{
		get { return mValue; }
		set { Set(value); }
	}

	// Sets the state as a tap would; onChange runs when it changed.
	public void Set(bool state)
	{
		if (mValue == state)
			return;
		if (state && group != 0)
			foreach (UIToggle other in FindObjectsOfType(typeof(UIToggle)))
				if (other != this && other.group == group)
					other.Set(false);
		mValue = state;
		EventDelegate.Execute(onChange);
	}
}
