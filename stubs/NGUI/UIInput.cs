// Stand-in for NGUI's UIInput: keeps the typed value and the default text.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = "";
	string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}

	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; }
	}
}
