/*
 * Displays one equipment icon. SetEquipInfo fills the grade frame, button sprite and reinforce
 * level from an equip item and the item table, and ClearEquipInfo empties them again. The new and
 * complete badges can be set directly or through a counter, so several sources can keep a badge
 * lit until each of them clears it.
 */
using UnityEngine;

public class Character_EquipIcon : MonoBehaviour 
{
	UISprite	m_GradeIcon		= null;		
	UISprite	m_Icon			= null;
	UIButton	m_Button		= null;
	UISprite	m_Select		= null;
	UILabel		m_ReinforceLV	= null;

	UIToggle	m_Toggle		= null;

	UISprite	m_New		= null;
	UISprite	m_Complete	= null;

	int			m_cntNew		= 0;
	int			m_cntComplete	= 0;
	
	public static	Character_EquipIcon	SelectEquip { get; private set; }
	
	// Equip Data
	public	ItemDefine.Equip	EquipItem { get; private set; }
	
	public	UIToggle	ToggleBtn
	{
		get
		{
			return m_Toggle;
		}
	}

	void Awake()
	{
		m_Icon	= GetComponent<UISprite>();
		m_Button = GetComponent<UIButton>();
		m_Select		= Helper.GetFindChildComponent<UISprite>( transform, "Select" );
		m_GradeIcon		= Helper.GetFindChildComponent<UISprite>( transform, "GradeIcon" );
		m_ReinforceLV	= Helper.GetFindChildComponent<UILabel>( transform, "ReinforceLabel" );

		m_New			= Helper.GetFindChildComponent<UISprite>( transform, "Sprite_Plus" );
		m_Complete		= Helper.GetFindChildComponent<UISprite>( transform, "Sprite_Alert" );

		m_Toggle	= GetComponent<UIToggle>();

		// The icon starts blank, with both badges hidden and both counters at zero.
		ClearEquipInfo();
	}

	public void ClearEquipInfo()
	{
		EquipItem			= null;
		m_Icon.spriteName	= string.Empty;
		m_Button.normalSprite	= string.Empty;
		m_GradeIcon.spriteName = string.Empty;
		m_ReinforceLV.text = string.Empty;

		ClearNewItem();
		ClearCompleteItem();
	}

	public	void	ClearNewItem()
	{
		m_New.gameObject.SetActive( false );
		m_cntNew = 0;
	}

	public	void	ClearCompleteItem()
	{
		m_Complete.gameObject.SetActive( false );
		m_cntComplete = 0;
	}

	/// <summary>
	/// In counting mode, each true adds one and shows the badge. Each false removes one, never
	/// going below zero, and hides the badge only at zero, so two trues then one false leave it
	/// shown. Non-counting calls set visibility without touching the counter.
	/// </summary>
	public	void	SetNewItem( bool	bNew, bool	bcounting = false )
	{
		if( bcounting )
		{
			if( bNew )
			{
				++m_cntNew;
				m_New.gameObject.SetActive( true );
			}
			else
			{
				if( m_cntNew > 0 )
				{
					--m_cntNew;
				}
				
				if( m_cntNew == 0 )
				{
					m_New.gameObject.SetActive( bNew );
				}
			}
		}
		else
		{
			m_New.gameObject.SetActive( bNew );
		}
	}

	/// <summary>
	/// Follows the same counting rules as SetNewItem, for the complete badge.
	/// </summary>
	public	void	SetComplteItem( bool	bNew, bool	bcounting = false )
	{
		if( bcounting )
		{
			if( bNew )
			{
				++m_cntComplete;
				m_Complete.gameObject.SetActive( true );

				Debug.LogFormat( "SetComplteItem  {1}, {0}", m_cntComplete, bNew.ToString() );
			}
			else
			{
				if( m_cntComplete > 0 )
				{
					--m_cntComplete;
				}

				if( m_cntComplete == 0 )
				{
					m_Complete.gameObject.SetActive( bNew );
				}
			}
		}
		else
		{
			m_Complete.gameObject.SetActive( bNew );
		}
	}
	
	public	void	SetEquipInfo( ItemDefine.Equip	EquipItem )
	{
		DBDefine.CommonItemInfo	pItemData = Singleton<TableManager>.Instance.GetItemInfo( EquipItem.TableIndex );

		m_GradeIcon.spriteName	= Helper.GetAppendString( "Icon_Grade_{0}", EquipItem.Grade );

		// Items with no small icon in the table fall back to a fixed sprite.
		if( string.IsNullOrEmpty( pItemData.sSIcon ) )
		{
			m_Button.normalSprite = "Icon_buff_heal";
		}
		else
		{
			m_Button.normalSprite = pItemData.sSIcon;
		}

		this.EquipItem = EquipItem;

		UpdateLevel( EquipItem.Level );
	}

	/// <summary>
	/// Needs an equip item to be set first; EquipItem is null after ClearEquipInfo.
	/// </summary>
	public	void	UpdateGraeIcon()
	{
		m_GradeIcon.spriteName	= Helper.GetAppendString( "Icon_Grade_{0}", EquipItem.Grade );
	}
	
	public	void	UpdateLevel( int EquipLevel )
	{
		// Level 1 is the unreinforced base, so level 1 shows nothing and level 4 shows +3.
		int	ReinforceLv	= EquipLevel - 1;

		bool	bReinforce = ReinforceLv > 0;

		if( bReinforce )
		{
			m_ReinforceLV.text	= Helper.GetAppendString( "+{0}", ReinforceLv );
		}
		else
		{
			m_ReinforceLV.text	= string.Empty;
		}		
	}
	
	public	void	OnClick()
	{
		// An empty icon clicks silently.
		if( EquipItem != null )
		{
			Singleton<SoundManager>.Instance.UIItemClickSound();
		}
	}
}
