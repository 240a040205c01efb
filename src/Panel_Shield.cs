/*
 * Asks whether to drop the player's shield in order to search for a PvP opponent. Awake fills the
 * title, description and button labels from UI strings. Ok sets the shield time to zero, sends a
 * PvP search and closes the panel, while Cancel only closes it.
 */
using UnityEngine;

public class Panel_Shield : MonoBehaviour 
{
	#region Base

	private Transform thisTransform = null;
	
	void Awake()
	{
		thisTransform = transform;

		// Text
		UILabel labelText = Helper.GetFindChildComponent<UILabel>( thisTransform, "Label_Title" );
		labelText.text = Helper.GetUIString( "Shield_Title" );
		labelText = Helper.GetFindChildComponent<UILabel>( thisTransform, "Label_Desc" );
		labelText.text = Helper.GetUIString( "Shield_Desc" );

		// Button
		UIButton buttonGet = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_Ok" );
		UILabel labelGet = Helper.GetFindChildComponent<UILabel>( buttonGet.transform, "Label" );
		labelGet.text = Helper.GetUIString( "Shield_Ok" );

		UIButton buttonCancel = Helper.GetFindChildComponent<UIButton>( thisTransform, "Button_Cancel" );
		UILabel labelCancel = Helper.GetFindChildComponent<UILabel>( buttonCancel.transform, "Label" );
		labelCancel.text = Helper.GetUIString( "Shield_Cancel" );
	}

	public void OnClick_Ok()
	{
		// 쉴드 해제
		Singleton<MyAccount>.Instance.SetShieldTime( 0.0f );

		// Pvp 상대 검색
		Singleton<NetworkManager>.Instance.Send_PvpSearch();

		// Close
		thisTransform.gameObject.SetActive( false );
	}

	public void OnClick_Cancel()
	{
		thisTransform.gameObject.SetActive( false );
	}
	#endregion
}
