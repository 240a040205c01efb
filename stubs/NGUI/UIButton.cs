// Stand-in for NGUI's UIButton: keeps isEnabled (false too while the component is disabled, as in NGUI), its state
// sprite names and the onClick delegates, which a click (OnClick, what the Player's `tap UIButton.OnClick@Name` sends)
// runs. Nothing is drawn.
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
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; }
	}

	/// <summary>The click a touch sends the button: runs its onClick delegates while it is enabled.</summary>
	public void OnClick()
	{
		if (isEnabled)
			EventDelegate.Execute(onClick);
	}
}
