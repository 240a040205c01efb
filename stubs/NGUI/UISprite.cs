// Stand-in for NGUI's UISprite: keeps its sprite name and fill amount (colour, alpha, depth, width in UIWidget). Nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	string mSpriteName = "";
	float mFillAmount = 1f;

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
