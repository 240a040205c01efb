/*
 * Shows a short system message on a label and plays the label's tweens from the start, then hides
 * the label when OnTweenEnd is called. Awake finds the label and its tweeners and hides the label
 * at once. If no label is found, showing and hiding both do nothing.
 */
using UnityEngine;

public class Panel_SystemMsg : MonoBehaviour 
{
	#region Base
	
	private UILabel m_labelMsg		= null;
	private UITweener[] m_labelTweeners = null;

	void Awake()
	{
		m_labelMsg = Helper.GetFindChildrenComponent<UILabel>( transform, "Label" );
		if ( m_labelMsg != null )
		{
			m_labelTweeners = m_labelMsg.transform.GetComponentsInChildren<UITweener>();
		}

		HideMessage();
	}

	public void OnTweenEnd()
	{
		HideMessage();
	}

	public void ShowMessage( string strMsg )
	{
		if ( m_labelMsg == null )
		{
			return;
		}

		m_labelMsg.gameObject.SetActive( true );
		m_labelMsg.text = strMsg;
		foreach ( UITweener Trans in m_labelTweeners )
		{
			Trans.ResetToBeginning();
			Trans.PlayForward();
		}
	}

	public void HideMessage()
	{
		if ( m_labelMsg != null )
		{
			m_labelMsg.gameObject.SetActive( false );
			foreach ( UITweener Tween in m_labelTweeners )
			{
				// Disabling stops each tween partway through, and ShowMessage resets every tween
				// before playing it forward.
				Tween.enabled = false;
			}
		}
	}
	#endregion
}
