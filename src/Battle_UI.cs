/*
 * Drives the battle screen's UI. Awake looks up the child panels and widgets once, and other game
 * code then calls the public methods to refresh them. The five combo slot buttons are the core:
 * their rate, upgrade cost and upgradable marker come from the account, current player and table
 * singletons. Pvp scenes switch to Pvp slot data and block upgrades. InitBattleUI builds the slot
 * icons before the upgrade costs, and each slot's upgradable check reads the previous slot's
 * state. The class also keeps a running hit count and drives the HP warning, the boss banner and
 * the shield timer label.
 */
using UnityEngine;

public class Battle_UI : MonoBehaviour 
{
	private Transform thisTransform = null;

	private Panel_AccoutInfo	m_Panel_AccoutInfo = null;
	public	Panel_BattleBuff	m_Panel_BattleBuff { get; private set; }
	public Panel_PlayerAttackInfo	m_Panel_PlayerAttackInfo { get; private set; }
	public Panel_CharInfo	m_Panel_CharInfo { get; private set; }
	public Panel_BattleInfo	m_Panel_BattleInfo { get; private set; }

	public	UserEvent			m_User_Event { get; private set; }

	private UITexture	m_textureHpWarning = null;

	private GameObject	m_objBossPlay = null;
	private UILabel		m_labelBossPlay = null;
	
	private UISprite m_spriteShield = null;
	private UILabel m_labelShield = null;

	private int m_HitCount = 0;

	/// <summary>
	/// Indexed 0 to 4 by combo slot type and filled from the children Slot0 to Slot4 under Grid.
	/// Only SetIsEnableComboButton checks entries for null, so the other slot methods need all five
	/// to exist.
	/// </summary>
	private	Button_Battle_Slot[]	Button_Slot = new Button_Battle_Slot[5];

	private HitNumberUI m_HitNumberUI = new HitNumberUI();

	private	Game_Tip	m_GameTip = null;

	void Awake()
	{
		thisTransform = transform;

		m_Panel_AccoutInfo = Helper.GetFindChildComponent<Panel_AccoutInfo>( thisTransform, "Panel_AccoutInfo" );
		m_Panel_CharInfo = Helper.GetFindChildComponent<Panel_CharInfo>( thisTransform, "Panel_CharInfo" );
		m_Panel_BattleInfo = Helper.GetFindChildComponent<Panel_BattleInfo>( thisTransform, "Panel_BattleInfo" );

		m_User_Event = Helper.GetFindChildComponent<UserEvent>( thisTransform, "UserEvent" );

		m_HitNumberUI.Init( thisTransform );

		// If Grid is absent, every entry in the slot array stays null.
		Transform	tfComboGridSlot = thisTransform.FindChild( "Grid" );

		if( tfComboGridSlot != null )
		{
			for( int i = 0; i < Button_Slot.Length; ++i )
			{
				string	strButtonSlot = Helper.GetAppendString( "Slot{0}", i.ToString() );
				Button_Slot[i] = Helper.GetFindChildrenComponent<Button_Battle_Slot>( tfComboGridSlot, strButtonSlot );
			}
		}

		m_Panel_BattleBuff = Helper.GetFindChildrenComponent<Panel_BattleBuff>( thisTransform, "Panel_Buff" );
		m_Panel_PlayerAttackInfo = Helper.GetFindChildComponent<Panel_PlayerAttackInfo>( thisTransform, "Panel_PlayerAttackInfo" );

		m_textureHpWarning = Helper.GetFindChildComponent<UITexture>( thisTransform, "Texture_HPWarning" );

		// BossPlay is optional, so SetBossPlay returns early when it was not found here.
		Transform	tfBossPlay = Helper.FindChild( thisTransform, "BossPlay" );
		if( tfBossPlay != null )
		{
			m_objBossPlay = tfBossPlay.gameObject;
			m_labelBossPlay = Helper.GetFindChildComponent<UILabel>( tfBossPlay, "Label" );

			m_objBossPlay.SetActive( false );
		}

		m_spriteShield = Helper.GetFindChildComponent<UISprite>( thisTransform, "Sprite_Shield" );
		m_labelShield = Helper.GetFindChildComponent<UILabel>( m_spriteShield.transform, "Label" );

		m_GameTip = Helper.GetFindChildComponent<Game_Tip>( thisTransform, "Tip" );


		// The HP warning, shield and user event widgets start hidden until their setters show
		// them.
		m_textureHpWarning.gameObject.SetActive( false );

		m_spriteShield.gameObject.SetActive( false );

		m_User_Event.gameObject.SetActive( false );
	}

	public void	SetIsEnableComboButton( bool	IsEnable )
	{
		for( int i = 0; i < Button_Slot.Length; ++i )
		{
			if( Button_Slot[i] != null )
			{
				Button_Slot[i].isEnabled = IsEnable;
			}
		}
	}

	public void	SelectSlot( int	ixSlot )
	{
		// An index of 5 or more leaves the selection unchanged. A valid index selects that slot
		// and deselects the other four.
		if( ixSlot >= 5 )
			return;

		for( int i = 0; i < 5; ++i )
		{
			Button_Slot[i].SetSelect( ixSlot == i );
		}
	}

	public void	UnSelectAllSlot()
	{
		for( int i = 0; i < 5; ++i )
		{
			Button_Slot[i].SetSelect( false );
		}

		// Deselecting also removes the combo effect that Button_Battle_Slot.SetSelect(true)
		// starts.
		Singleton<EffectManager>.Instance.DestoryUIComboEffect();
	}

	public	void	MvoeIconScale( int ixSlot, int ixAction, int MoveNum )
	{
		Button_Slot[ixSlot].MoveIconScale( ixAction, MoveNum );
	}

	/// <summary>
	/// In Pvp, slot data comes from the Pvp combo info and the upgradable marker is forced off;
	/// elsewhere UpdateUpgradableSlot decides. A slot at max rate is disabled and shows Max.
	/// </summary>
	public	void	InitUpgradeGold( GameDefine.e_SceneType	SceneType )
	{
		for( int i = 0; i < 5; ++i )
		{
			ComboSlotInfo	cInfo = Singleton<MyAccount>.Instance.GetComboSlotInfo( (GameDefine.e_ComboBoxSlotType)i );

			if( SceneType == GameDefine.e_SceneType.Pvp )
			{
				cInfo = Singleton<MyAccount>.Instance.GetPvpComboSlotInfo( (GameDefine.e_ComboBoxSlotType)i );

				Button_Slot[i].SetUpgradable( false );
			}
			else
			{
				UpdateUpgradableSlot( i );
			}

			Button_Slot[i].isEnabled = !cInfo.IsMaxRate;
			Button_Slot[i].SetUpgradeGold( cInfo.UpgradeGold, cInfo.IsMaxRate );
		}
	}

	/// <summary>
	/// While the combo rate buff is on, every slot shows the buffed rate without the 90% cap, reads
	/// BUFF, and can be neither upgraded nor pressed. When the buff ends, each slot gets back its
	/// normal rate, upgrade cost and marker. It is re-enabled only if it is below max rate and the
	/// scene is not Pvp.
	/// </summary>
	public	void	SetIsComboRateBuff( bool	IsBuff, float fRate = 0.0f )
	{
		BattleObject	pPlayer = Singleton<ObjectManager>.Instance.CurrentPlayer;

		SetIsEnableComboButton( !IsBuff );

		for( int i = 0; i < 5; ++i )
		{
			if( IsBuff )
			{
				Button_Slot[i].SetProbability( pPlayer.thisSkillCtrl.GetSlotRate( (GameDefine.e_ComboBoxSlotType)i, false ), true );
				Button_Slot[i].SetBufText();
				Button_Slot[i].SetUpgradable( false );
			}
			else
			{
				Button_Slot[i].SetProbability( pPlayer.thisSkillCtrl.GetSlotRate( (GameDefine.e_ComboBoxSlotType)i, true ), false );

				ComboSlotInfo	cInfo = Singleton<MyAccount>.Instance.GetComboSlotInfo( (GameDefine.e_ComboBoxSlotType)i );

				if( Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp )
				{
					cInfo = Singleton<MyAccount>.Instance.GetPvpComboSlotInfo( (GameDefine.e_ComboBoxSlotType)i );
				}

				// SetUpgradeGold must run before UpdateUpgradableSlot, so the slot's stored max
				// flag is current when SetUpgradable decides whether to show the gold label.
				Button_Slot[i].SetUpgradeGold( cInfo.UpgradeGold, cInfo.IsMaxRate );
				Button_Slot[i].isEnabled = !cInfo.IsMaxRate && Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Pvp;
				UpdateUpgradableSlot( i );
			}
		}
	}

	/// <summary>
	/// The game tip is shown only in Battle scenes. Slot icons and rates are built first, then
	/// upgrade costs. The final Pvp check disables all combo buttons, overriding the per-slot
	/// enable state that InitUpgradeGold just set.
	/// </summary>
	public void	InitBattleUI( GameDefine.e_SceneType	SceneType )
	{

		if ( SceneType == GameDefine.e_SceneType.Battle )
		{

			m_GameTip.gameObject.SetActive( true );
			m_GameTip.SetInfo();

		}
		else
		{
			m_GameTip.gameObject.SetActive( false );

		}
				

		m_Panel_AccoutInfo.SetInfo();

		m_Panel_BattleInfo.SetInfo( SceneType );

		UpdateCurrentCharSlotInfo( SceneType );

		InitUpgradeGold( SceneType );
		
		ObjectDefine.BaseCharacterInfo	charInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
		
			
		if( charInfo != null )
		{
			// The experience bar is skipped when no current character is set.
			m_Panel_CharInfo.SetExp( charInfo.CurrentLevelExp, charInfo.RequiredLvUpExp );
		}
		
		if( SceneType == GameDefine.e_SceneType.Pvp )
		{
			SetIsEnableComboButton( false );
		}
	}

	/// <summary>
	/// Refreshes one slot from the account combo data, using its UseRate rather than the player's
	/// skill rate. Nothing changes if the slot info is null.
	/// </summary>
	public void	UpdateCurrentCharSlotInfo( int	ixSlot )
	{
		ComboSlotInfo cInfo = Singleton<MyAccount>.Instance.GetComboSlotInfo( (GameDefine.e_ComboBoxSlotType)ixSlot );
		
		if( cInfo != null )
		{
			Button_Slot[ixSlot].SetProbability( cInfo.UseRate );
			Button_Slot[ixSlot].SetUpgradeGold( cInfo.UpgradeGold, cInfo.IsMaxRate );
			Button_Slot[ixSlot].isEnabled = !cInfo.IsMaxRate;

			UpdateUpgradableSlot( ixSlot );
		}
	}

	/// <summary>
	/// Checks run in order, and the first one that fails hides the marker: Pvp scene, then an
	/// active combo rate buff, then a previous slot not at max rate, then this slot's own max and
	/// cost.
	/// </summary>
	public void	UpdateUpgradableSlot( int	ixSlot )
	{
		if( Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp )
		{
			Button_Slot[ixSlot].SetUpgradable( false );

			return;
		}

		// 콤보 확률 업을 받은 상태라면 업그레이드 불가.
		if( Singleton<MyBuffInfo>.Instance.GetIsBuff( DBDefine.e_BuffKind.ComboRateUp ) )
		{
			Button_Slot[ixSlot].SetUpgradable( false );

			return;
		}

		// 이전 슬롯의 확률이 맥스 확률이 아닐떄 현재 슬롯은 업그레이드 불가능 하다.
		if( ixSlot > 0 )
		{
			ComboSlotInfo	cPrevInfo = Singleton<MyAccount>.Instance.GetComboSlotInfo( (GameDefine.e_ComboBoxSlotType)(ixSlot - 1) );

			if( !cPrevInfo.IsMaxRate )
			{
				Button_Slot[ixSlot].SetUpgradable( false );

				return;
			}
		}

		ComboSlotInfo	cInfo = Singleton<MyAccount>.Instance.GetComboSlotInfo( (GameDefine.e_ComboBoxSlotType)ixSlot );

		if( cInfo != null )
		{
			// Upgradable means below max rate and affordable. With a cost of 500, gold of 500
			// passes and gold of 499 fails.
			bool	IsCanUpgrade = !cInfo.IsMaxRate && !(cInfo.UpgradeGold > Singleton<MyAccount>.Instance.Money_Gold);

			Button_Slot[ixSlot].SetUpgradable( IsCanUpgrade );
		}
	}

	/// <summary>
	/// Rebuilds each slot's icon, rate and move icons from a character's combo setup. In Pvp the
	/// character comes from the current Pvp slot instead of the main character.
	/// </summary>
	public void UpdateCurrentCharSlotInfo( GameDefine.e_SceneType	SceneType )
	{
		ObjectDefine.BaseCharacterInfo charInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
		
		if( SceneType == GameDefine.e_SceneType.Pvp )
		{
			charInfo = Singleton<MyCharacter>.Instance.GetInfo( Singleton<MyPvpInfo>.Instance.CurrentCharSlot );
		}

		if( charInfo == null )
		{
			Debug.LogError( "대표 캐릭터의 정보가 저장되지 않았습니다." );

			return;
		}
		
		for( int i = 0; i < 5; ++i)
		{
			// A combo index of 0 marks an empty slot, which shows 0%.
			int ixCombo = charInfo.SlotComboIndex[i];
			
			if( ixCombo != 0 )
			{
				BattleObject	bo = Singleton<ObjectManager>.Instance.CurrentPlayer;
				// Init destroys the move icons built on the previous call, so repeated calls don't
				// stack clones.
				Button_Slot[i].Init( false );
				Button_Slot[i].SetProbability( bo.thisSkillCtrl.GetSlotRate( (GameDefine.e_ComboBoxSlotType)i, false ) );

				DBDefine.ComboBoxInfo	comboInfo = Singleton<TableManager>.Instance.GetComboBoxInfo( ixCombo );

				if( comboInfo == null )
				{
					Button_Slot[i].SetComboIcon( 0, string.Empty );

					return;
				}

				Button_Slot[i].SetComboIcon( comboInfo.iGrade, comboInfo.strIconFileName );

				// Reads up to five actions per combo and three move units per action, skipping
				// zero action indexes and null units. Each move found becomes an icon placed by
				// its action and move number.
				for( int jAction = 0; jAction < 5; ++jAction )
				{

					if( comboInfo.ActionIndex[jAction] == 0 )
					{
						continue;
					}

					DBDefine.ActionInfo actionInfo = Singleton<TableManager>.Instance.GetActionInfo( comboInfo.ActionIndex[jAction] );

					if( actionInfo != null )
					{
						for( int jMove = 0; jMove < 3; ++jMove )
						{
							if( actionInfo.ActionUnit[jMove] == null ) continue;
							
							DBDefine.MovingInfo moveInfo = Singleton<TableManager>.Instance.GetMoveInfo( actionInfo.ActionUnit[jMove].iMoveIndex );
							
							if( moveInfo != null )
							{
								Button_Slot[i].CreateCloneMove( moveInfo.strIconName, jAction, jMove );
							}
						}
					}
				}


			}
			else
			{
				Button_Slot[i].SetProbability( 0 );
			}
		}
	}
	
	/// <summary>
	/// The hit number appears on screen only from the second hit; the first hit is only counted.
	/// </summary>
	public void AddHit()
	{
		++m_HitCount;

		if( m_HitCount > 1 )
		{
			m_HitNumberUI.SetHit( m_HitCount );
		}
	}
	
	public void ResetHit()
	{
		m_HitCount = 0;
		m_HitNumberUI.Reset();
	}
	
	public int GetHitCount()
	{
		return m_HitCount;
	}

	public void SetComboSlotProp( int	Slot, float	Rate )
	{
		// The rate is truncated to int before SetProbability rounds it, so 45.7 shows 45%.
		Button_Slot[Slot].SetProbability( (int)Rate );
	}

	public	void	SetHpWarning( bool	IsWarning )
	{
		m_textureHpWarning.gameObject.SetActive( IsWarning );
	}

	public void	SetBossPlay( bool	IsPlay, string	Text = "" )
	{
		if( m_objBossPlay == null )
		{
			return;
		}

		// The label is rewritten only when showing; hiding leaves the last text in place.
		if( IsPlay )
		{
			string	strBossPlay = Helper.GetAppendString( Helper.GetUIString( "BossEnterPlay" ), Singleton<BattleScene>.Instance.thisBattleMap.GetMapTitleName(), Text );

			m_labelBossPlay.text = strBossPlay;
		}

		m_objBossPlay.SetActive( IsPlay );
	}

	/// <summary>
	/// Shows the remaining shield time in its largest whole unit, truncated: 90000 gives 1d, 7200
	/// gives 2h and 150 gives 2m. The checks use a strict greater-than, so exactly 86400 falls
	/// through to 24h. Times of 1 or less show one decimal. A time of 0 or below hides the shield
	/// icon.
	/// </summary>
	public	void	SetSheildInfo()
	{
		if( Singleton<MyAccount>.Instance.ShieldTime > 0 )
		{
			m_spriteShield.gameObject.SetActive( true );

			if( Singleton<MyAccount>.Instance.ShieldTime > 24 * 60 * 60 )
			{
				int day = (int)Singleton<MyAccount>.Instance.ShieldTime / ( 24 * 60 * 60 );
				
				m_labelShield.text = Helper.GetAppendString( "{0}d", day.ToString( "#,##0" ) );
				
			}
			else if( Singleton<MyAccount>.Instance.ShieldTime > 60 * 60 )
			{
				int hour = ( int )Singleton<MyAccount>.Instance.ShieldTime / ( 60 * 60 );
				
				m_labelShield.text = Helper.GetAppendString( "{0}h", hour.ToString( "0" ) );
				
			}
			else if( Singleton<MyAccount>.Instance.ShieldTime > 60 )
			{
				int minutes = ( int )Singleton<MyAccount>.Instance.ShieldTime / 60;
				
				m_labelShield.text = Helper.GetAppendString( "{0}m", minutes.ToString( "0" ) );
				
			}
			else if ( Singleton<MyAccount>.Instance.ShieldTime > 1 )
			{
				
				m_labelShield.text = Helper.GetAppendString( "{0}s", Singleton<MyAccount>.Instance.ShieldTime.ToString( "0" ) );
				
			}
			else
			{
				
				m_labelShield.text =Helper.GetAppendString( "{0}s", Singleton<MyAccount>.Instance.ShieldTime.ToString( "0.0" ) );
				
			}

		}
		else
		{
			m_spriteShield.gameObject.SetActive( false );
		}
	}

}
