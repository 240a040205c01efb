/*
 * Runs one combo slot button: a probability label, an upgrade cost label with a gold sprite, an
 * upgradable marker, and an info panel that is open only while the slot is selected. The info
 * panel holds the combo icon and move icons cloned from a hidden template. The clones are tracked
 * by action and move number, so Init can destroy them before a rebuild. SetUpgradable reads the
 * max flag that SetUpgradeGold stores, so callers must set the cost first. A click or long press
 * requests an upgrade only while the upgradable marker is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class Button_Battle_Slot : UIButton 
{
	Transform	thisTransform = null;


	UILabel		Probability = null;
	UILabel		UpgradeGold = null;

	UISprite	m_spriteGold = null;
	UILabel		ActionRate = null;

	GameObject	m_ObjectInfo = null;
	UISprite	m_spriteCombo = null;
	UISprite	m_spriteComboBg = null;
	UISprite	m_spriteMove = null;

	/// <summary>
	/// Stored by Init and passed along with every upgrade request.
	/// </summary>
	bool	IsPvpSlot = false;
	bool	IsMax = false;

	// dicMove [액션번호, 무브번호]
	Dictionary<int, Dictionary<int, GameObject> >	dicMove = new Dictionary<int, Dictionary<int, GameObject>>();
	
	public	UISprite	Upragdable
	{
		get; private set;
	}
	
	void Awake()
	{
		thisTransform = base.transform;

		Upragdable = Helper.GetFindChildComponent<UISprite>( thisTransform, "Upgradable" );
		Probability = Helper.GetFindChildComponent<UILabel>( thisTransform, "ProbLabel" );

		if( Probability != null )
		{
			Probability.text = "0%";
		}

		UpgradeGold = Helper.GetFindChildComponent<UILabel>( thisTransform, "UpgradeGold" );
		m_spriteGold = Helper.GetFindChildComponent<UISprite>( UpgradeGold.transform, "Sprite" );
		ActionRate = Helper.GetFindChildComponent<UILabel>( thisTransform, "ActionRate" );
		ActionRate.text = Helper.GetUIString( "Combo_Percentage" );
		
		m_ObjectInfo = Helper.FindChild( thisTransform, "Info" ).gameObject;
		m_spriteComboBg = Helper.GetFindChildComponent<UISprite>( m_ObjectInfo.transform, "Sprite_bg" );
		m_spriteCombo = Helper.GetFindChildComponent<UISprite>( m_ObjectInfo.transform, "Sprite" );
		m_spriteMove = Helper.GetFindChildComponent<UISprite>( m_ObjectInfo.transform, "Move" );

		m_spriteMove.gameObject.SetActive( false );

		m_ObjectInfo.SetActive( false );
	}

	public	void	SetSelect( bool	IsSelect )
	{
		m_ObjectInfo.SetActive( IsSelect );

		if( IsSelect )
		{
			Singleton<EffectManager>.Instance.PlayUIComboEffect( m_spriteCombo.transform );
		}
	}

	public	void	Init( bool	IsPvp )
	{
		IsPvpSlot = IsPvp;

		// Destroys every cloned move icon at once and empties both dictionary levels.
		foreach( var dicIter in dicMove.Values )
		{
			foreach( var dicIterIter in dicIter.Values )
			{
				DestroyImmediate( dicIterIter );
			}

			dicIter.Clear();
		}

		dicMove.Clear();
	}

	public	void	SetComboIcon( int Grade, string strName )
	{
		// A grade of 0 or below clears the background frame.
		m_spriteComboBg.spriteName = Grade > 0 ? Helper.GetAppendString( "Icon_Grade_{0}", Grade ) : string.Empty;
		m_spriteCombo.spriteName = strName;
	}

	public	void	CreateCloneMove( string strName, int ActionNum, int MoveNum )
	{
		// Grid layout inside the info panel: each move steps 60 to the right and each action 76
		// down, so action 1, move 2 lands at (258, -94).
		int x = 138 + MoveNum * 60;
		int y = -18 - ActionNum * 76;

		GameObject clone = GameObject.Instantiate( m_spriteMove.gameObject ) as GameObject;
		clone.SetActive( true );

		clone.transform.parent = m_ObjectInfo.transform;
		clone.transform.localPosition = new Vector3( x, y, 0.0f );
		clone.transform.localScale = Vector3.one;

		UISprite	cloneMove = clone.GetComponent<UISprite>();

		cloneMove.spriteName = strName;

		Dictionary<int, GameObject>	dicValue = null;

		if( dicMove.TryGetValue( ActionNum, out dicValue ) )
		{
			if( !dicValue.ContainsKey( MoveNum ) )
			{
				dicValue.Add( MoveNum, clone );
			}
		}
		else
		{
			dicValue = new Dictionary<int, GameObject>();
			dicValue.Add( MoveNum, clone );
			dicMove.Add( ActionNum, dicValue );
		}
	}


	/// <summary>
	/// Highlights one move icon: it replays its tween, draws above the rest at depth 4 and shakes.
	/// Every other icon stops its tween, drops to depth 3 and returns to scale 1. Each clone needs
	/// the UITweener and UISprite it inherits from the template.
	/// </summary>
	public	void	MoveIconScale( int ixAction, int MoveNum )
	{
		foreach( var actionPair in dicMove )
		{
			foreach( var movePair in actionPair.Value )
			{
				GameObject	thisObject = movePair.Value;

				if( thisObject != null )
				{
					UITweener	Tween = thisObject.GetComponent<UITweener>();
					UISprite	Sprite = thisObject.GetComponent<UISprite>();

					if( ( actionPair.Key == ixAction ) && ( movePair.Key == MoveNum ) )
					{
						Tween.ResetToBeginning();
						Tween.PlayForward();
						Sprite.depth = 4;

						Helper.RandomShakeObject( thisObject, 0.05f, 0.2f );
					}
					else
					{
						Tween.enabled = false;
						Sprite.depth = 3;
						thisObject.transform.localScale = Vector3.one;
					}
				}
			}
		}
	}

	public	void	SetProbability( float	fProb, bool	IsBuff = false )
	{
		// The value is rounded first, then capped at 90 unless buffed. So 94.6 shows 90%, while a
		// buffed 120.4 shows 120%.
		float	fUIProbValue = Mathf.Round( fProb );

		if( !IsBuff )
		{
			if( fUIProbValue > 90.0f )
			{
				fUIProbValue = 90.0f;
			}
		}

		Probability.text = Helper.GetAppendString( "{0}%", fUIProbValue );
	}

	/// <summary>
	/// At max the label reads Max with no gold sprite. Otherwise the cost shows only while the
	/// upgradable marker is active.
	/// </summary>
	public void SetUpgradeGold( int	iGold, bool	IsMax = false )
	{
		this.IsMax = IsMax;

		if( IsMax )
		{
			UpgradeGold.gameObject.SetActive( true );
			m_spriteGold.gameObject.SetActive( false );

			UpgradeGold.text = "Max";

			return;
		}
		else
		{
			m_spriteGold.gameObject.SetActive( true );

			if( !Upragdable.gameObject.activeSelf )
			{
				UpgradeGold.gameObject.SetActive( false );
			}
			else
			{
				UpgradeGold.gameObject.SetActive( true );
				UpgradeGold.text = iGold.ToString( "#,##0" );
			}
		}

	}

	public	void	SetUpgradeGoldPvp()
	{
		UpgradeGold.gameObject.SetActive( true );
		m_spriteGold.gameObject.SetActive( false );

		UpgradeGold.text = "FIXED";
	}

	public	void	SetBufText()
	{
		UpgradeGold.gameObject.SetActive( true );
		m_spriteGold.gameObject.SetActive( false );

		UpgradeGold.text = "BUFF";
	}

	public void SetUpgradable( bool	bUpgrade = true )
	{
		// The cost label follows the marker, except at max, where Max stays visible.
		Upragdable.gameObject.SetActive( bUpgrade );

		if( !IsMax )
		{
			UpgradeGold.gameObject.SetActive( bUpgrade );
		}
	}

	public void OnClick_SlotUp()
	{
		if( !Upragdable.gameObject.activeSelf )
			return;

		int	ixSlot = 0;

		// The slot index comes from the object name, matching Battle_UI's Slot0 to Slot4 naming;
		// any other name maps to 0.
		switch( thisTransform.name )
		{
		case "Slot1" : ixSlot = 1; break;
		case "Slot2" : ixSlot = 2; break;
		case "Slot3" : ixSlot = 3; break;
		case "Slot4" : ixSlot = 4; break;
		default :
			ixSlot = 0;
			break;
		}

		Singleton<MyAccount>.Instance.UpdateGoldCostSlotProbability( ixSlot, false, IsPvpSlot );
	}

	public	void OnPress_Long()
	{
		if( !Upragdable.gameObject.activeSelf )
			return;

		int	ixSlot = 0;
		
		switch( thisTransform.name )
		{
		case "Slot1" : ixSlot = 1; break;
		case "Slot2" : ixSlot = 2; break;
		case "Slot3" : ixSlot = 3; break;
		case "Slot4" : ixSlot = 4; break;
		default :
			ixSlot = 0;
			break;
		}
			
		// Same as a click, except the second argument is true.
		Singleton<MyAccount>.Instance.UpdateGoldCostSlotProbability( ixSlot, true, IsPvpSlot );
	}
}
