// Stand-in for NGUI's UILabel: keeps its text (and, through UIWidget, its colour). Nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
