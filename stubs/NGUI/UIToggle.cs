// Stand-in for NGUI's UIToggle: keeps its value and runs onChange whenever the value changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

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
		mValue = state;
		EventDelegate.Execute(onChange);
	}
}
