// Stand-in for NGUI's UIButton: keeps isEnabled, its state sprite names and the onClick delegates. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;

	bool mIsEnabled = true;

	public bool isEnabled
	{
		get { return mIsEnabled; }
		set { mIsEnabled = value; }
	}
}
