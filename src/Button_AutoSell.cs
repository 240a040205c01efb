/*
 * Toggles a child "Select" sprite as a selection mark, hidden on wake.
 */
using UnityEngine;

public class Button_AutoSell : MonoBehaviour 
{
	UISprite	m_Select = null;


	void Awake()
	{
		m_Select = Helper.GetFindChildComponent<UISprite>( transform, "Select" );

		m_Select.gameObject.SetActive( false );
	}

	public	void	SelectBtn( bool	bSet = true )
	{
		m_Select.gameObject.SetActive( bSet );
	}
}
