/// <summary>
/// Wraps one numbered area button found under a parent transform. Init binds the button, its arrow
/// sprite and its name label, then leaves the button disabled with a closed arrow. Open enables it
/// only when it is disabled, Close disables it and resets the ring, and Select and UnSelect swap
/// the ring and arrow between selected and open looks. Init must run first, because every other
/// call uses the fields it sets.
/// </summary>
public class ButtonArea
{
	private UIButton Button = null;
	private UISprite spriteArrow = null;
	private UILabel labelName = null;

	public void Init( UnityEngine.Transform Parent, int Num )
	{
		// Button
		string strButton = Helper.GetAppendString( "Button_Area{0}", Num.ToString() );
		Button = Helper.GetFindChildrenComponent<UIButton>( Parent, strButton );

		// Label
		spriteArrow = Helper.GetFindChildrenComponent<UISprite>( Button.transform, "Sprite_Arrow" );
		labelName = Helper.GetFindChildrenComponent<UILabel>( Button.transform, "Label_Name" );
		labelName.text = Singleton<MyAccount>.Instance.BattleNormalInfo.GetAreaName( (GameDefine.e_AreaType)Num );

		// Setting
		spriteArrow.spriteName = "Common_mark_closed_arrow";
		Button.isEnabled = false;
	}

	public void Open()
	{
		if ( Button.isEnabled == false )
		{
			Button.isEnabled = true;	// Button Enable
			spriteArrow.spriteName = "Common_mark_open_arrow";
		}
	}

	public void Close()
	{
		Button.normalSprite = "Common_mark_open_ring";
		spriteArrow.spriteName = "Common_mark_closed_arrow";
		Button.isEnabled = false;			// Button Disenable
	}

	public void Select()
	{
		Button.normalSprite = "Common_mark_seelect_ring";
		spriteArrow.spriteName = "Common_mark_seelect_arrow";
	}

	public void UnSelect()
	{
		Button.normalSprite = "Common_mark_open_ring";
		spriteArrow.spriteName = "Common_mark_open_arrow";
	}
}
