/*
 * Drives a popup that previews reinforcing or grade-upgrading one equipment item. Awake caches
 * every child widget, sets the fixed localized captions and hides the window. ShowItemWindow
 * stores the mode, shows the window and calls UpdateItemWindow. UpdateItemWindow fills the name,
 * grade and icon, either the cost view or the countdown view, and the stat preview. Later
 * countdown ticks go through UpateRemainTime. The reinforce button either reports the first
 * recorded shortfall or sends the network request and closes. Closing goes through UIPopupManager,
 * and Execute clears the bound equip.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared;
using DBDefine;
using ItemDefine;



public class ReinforceWindow : MonoBehaviour, IEscProcessor {
	public enum e_StatType {
		Before = 0,
		After,
		Max
	};

	public ItemDefine.e_UpgradeMode UpgradeMode { get; private set; }
	public bool Upgradable { get; private set; }
	public long ReqGold { get; private set; }
	public int ReqPowder { get; private set; }
	public int ReqTime { get; private set; }

	public enum e_UpgradableState { 
		NotEnoughGold, 
		NotEnoughPowder,
	};

	public static int MaxItemStat = 3;

	/// <summary>
	/// Item the window is bound to. It is set by UpdateItemWindow and cleared by _Close, and
	/// UpateRemainTime compares it against incoming updates.
	/// </summary>
	ItemDefine.Equip m_Equip = null;

	UISprite       m_ItemGradeIcon;
	/// <summary>
	/// One icon slot per item kind, indexed by ItemKind - 1. UpdateItemWindow leaves only the
	/// matching slot active.
	/// </summary>
	UISprite[]     m_ItemIcon = new UISprite[4];
	UILabel        m_Grade;
	UILabel        m_ItemName;
	UILabel        m_ReqTime;
	UIToggle       m_LockToggle;
	UILabel        m_ReinforceLv;
	UILabel        m_RemainTime;

	Item_Grade     m_GradeIcon;
	UISprite       m_MoneyIcon;
	UISprite       m_GoldIcon;
	UILabel        m_ReqPowder;
	UILabel        m_CostGold;

	UIButton       m_ReinforceBtn;
	UIButton	   m_CompleteNowBtn;

	/// <summary>
	/// Mode the preview is computed for. It picks the button caption, the Level/Grade used in
	/// SetItemStatInfo, and which request OnClickReinforceBtn sends.
	/// </summary>
	ItemDefine.e_UpgradeMode m_UpgradeMode;

	/// <summary>
	/// Shortfalls found by the last UpdateItemWindow. Any entry blocks the request, and only the
	/// first entry is reported.
	/// </summary>
	List<e_UpgradableState> m_NotUpgradeList = new List<e_UpgradableState>();
	/// <summary>
	/// Three display rows, each holding a stat name, its current value and its previewed value.
	/// </summary>
	ItemStatInfo[] m_ItemStats = new ItemStatInfo[3];
	UILabel m_ReinforceLabel;

	//===========================================================================
	// Implementations
	//===========================================================================

	public string GetEquipUID () { return m_Equip.strUID; }

	/// <summary>
	/// Widget lookups run before the first Show. The window deactivates itself at the end, so it
	/// stays hidden until Show is called.
	/// </summary>
	void Awake() {
		m_ItemGradeIcon = Helper.GetFindChildComponent<UISprite>(transform, "ItemGradeIcon");
		for( int i=0; i<4; i++ ) {
			// Icons start with no sprite. UpdateItemWindow assigns the sprite for the slot it
			// uses.
			m_ItemIcon[i] = Helper.GetFindChildComponent<UISprite>(transform, Helper.GetAppendString("ItemIcon{0}",i) );
			m_ItemIcon[i].spriteName = string.Empty;
		}

		m_Grade = Helper.GetFindChildComponent<UILabel>(transform, "GradeLabel");
		m_ItemName = Helper.GetFindChildComponent<UILabel>(transform, "ItemName");
		m_LockToggle = Helper.GetFindChildComponent<UIToggle>(transform, "Lock");

		m_ReqTime = Helper.GetFindChildrenComponent<UILabel>(transform, "ReqTime" );
		var ReqTimeLabel = Helper.GetFindChildrenComponent<UILabel>(transform, "ReqTimeLabel" );
		ReqTimeLabel.text = Helper.GetUIString("Upgrade_ReqTime");

		m_ReinforceLv = Helper.GetFindChildComponent<UILabel>(transform, "ReinforceLvLabel");
		m_ReinforceLv.text = string.Empty;
		m_RemainTime = Helper.GetFindChildrenComponent<UILabel>(transform, "RemainTime");

		m_GradeIcon = Helper.GetFindChildComponent<Item_Grade>(transform, "GradeIcon");

		Transform descbg = transform.FindChild("DescBG");
		m_GoldIcon = Helper.GetFindChildComponent<UISprite>(descbg, "GoldIcon");
		m_MoneyIcon = Helper.GetFindChildComponent<UISprite>(descbg, "MoneyIcon");

		m_ReqPowder = Helper.GetFindChildComponent<UILabel>(descbg, "ReqMoney");
		m_CostGold = Helper.GetFindChildComponent<UILabel>(descbg, "CostVal");

		Transform ItemSpec = transform.FindChild("ItemSpec");
		// The prefab provides exactly three stat rows, PowLabel0..2, PowVal0..2 and
		// AfterPowVal0..2, matching m_ItemStats.
		for( int i=0; i<3; ++i ) {
			
			m_ItemStats[i].m_Label = Helper.GetFindChildrenComponent<UILabel>(ItemSpec, Helper.GetAppendString("PowLabel{0}",i) );
			m_ItemStats[i].m_Value = Helper.GetFindChildrenComponent<UILabel>(ItemSpec, Helper.GetAppendString("PowVal{0}",i) );
			m_ItemStats[i].m_AfterValue = Helper.GetFindChildrenComponent<UILabel>(ItemSpec, Helper.GetAppendString("AfterPowVal{0}",i) );
		}

		m_ReinforceBtn = Helper.GetFindChildComponent<UIButton>(transform, "ReinforceBtn" );
		m_CompleteNowBtn = Helper.GetFindChildComponent<UIButton>(transform, "CompleteNowBtn");

		Transform tf = transform.FindChild("ReinforceBtn");
		m_ReinforceLabel = Helper.GetFindChildrenComponent<UILabel>(tf.transform, "ReinforceLabel");

		// Button captions are set only if the child label exists.
		var label = Helper.GetFindChildComponent<UILabel>(m_CompleteNowBtn.transform, "Label");
		if( label != null ) {
			label.text = Helper.GetUIString("Button_ComboComplete");
		}

		label = Helper.GetFindChildrenComponent<UILabel>(transform , "CloseLabel" );
		if( label != null  ) {
			label.text = Helper.GetUIString("Button_Close");
		}

		var remainT = Helper.GetFindChildComponent<UILabel>(m_RemainTime.transform, "Label");
		if( remainT != null ) {
			remainT.text = Helper.GetUIString("Upgrade_RemainTime");
		}

		gameObject.SetActive( false );
	}

	public void Show() {
		// The window is pushed onto UIPopupManager only on the inactive-to-active transition, so
		// calling Show repeatedly does not stack duplicate entries.
		if( !gameObject.activeSelf ) {
			gameObject.SetActive( true );
			Singleton<UIPopupManager>.Instance.PushPopupUI( this );
		}
	}

	public bool IsShow() { 
		return gameObject.activeSelf; 
	}

	public void UpdateItemWindow( ItemDefine.Equip EquipItem , ItemDefine.ReqUpgradeInfo ReqInfo  )
	{
		// A null or non-equipable item resets the mode to None and returns. The widgets keep
		// whatever they showed before.
		if( EquipItem == null || EquipItem.bEquipable==false )
		{
			m_UpgradeMode = ItemDefine.e_UpgradeMode.None;
			return;
		}
		// Shortfalls are recomputed on every refresh, so stale entries from an earlier item are
		// removed first.
		m_NotUpgradeList.Clear();

		m_Equip = EquipItem;

		var DBInfo = Singleton<TableManager>.Instance.GetItemInfo( m_Equip.TableIndex );
		var ItemVar = Singleton<TableManager>.Instance.GetItemVarInfo( DBInfo.iItemVarIdx );

		m_Grade.text = Helper.GetUIString( Helper.GetAppendString( "Item_Grade{0}" , EquipItem.Grade ) );
		m_ItemGradeIcon.spriteName = Helper.GetAppendString( "Icon_Grade_{0}" , EquipItem.Grade );
		m_GradeIcon.SetGrade( m_Equip.Grade , m_Equip.GradeLimit );

        // The displayed bonus is Level - 1. For example, Level 4 shows "+3", and Level 1 shows
        // nothing.
        int level = EquipItem.Level - 1;
		bool blevel = level > 0;
		if(  blevel  ) {
			m_ReinforceLv.text = Helper.GetAppendString("+{0}",level );
		}
		else {
			m_ReinforceLv.text = string.Empty;
		}

		// ItemKind is treated as 1-based. It must lie in 1..4 to index m_ItemIcon.
		int idx = EquipItem.ItemKind - 1;
		m_ItemIcon[ idx ].spriteName = DBInfo.sSIcon;
		m_ItemIcon[ idx ].gameObject.SetActive( true );
		for( int i=0; i<4; i++ ) {
			if( i != idx ) {
				m_ItemIcon[ i ].gameObject.SetActive( false );
			}
		}

		m_ItemName.text = Singleton<TableManager>.Instance.GetStringInfo( DBInfo.iName );
		m_LockToggle.value = m_Equip.bLock;

		// Without request info, the item is already upgrading, so the countdown layout replaces
		// the cost layout.
		if( ReqInfo == null ) {
			SetRemainTimeMode();
			UpateRemainTime( EquipItem );
		}
		else {
			
			SetRemainTimeMode(false);

			ReqGold = ReqInfo.Gold;
			ReqPowder = ReqInfo.Powder;
			ReqTime = ReqInfo.ReqTime;

			// The caption comes from m_UpgradeMode. That field must already be set, which the
			// three-argument ShowItemWindow does before calling this method.
			if( m_UpgradeMode == ItemDefine.e_UpgradeMode.Reinforce ){
				m_ReinforceLabel.text = Helper.GetUIString("Upgrade_Reinforce");
			}
			else {
				m_ReinforceLabel.text = Helper.GetUIString("Upgrade_Upgrade");
			}

			// The bound item's RemainTime is overwritten with the required duration, so the time
			// label below shows the cost in time.
			m_Equip.RemainTime = ReqTime;
		}

		m_ReqPowder.text = ReqPowder.ToString("#,##0");
		// Powder is checked against the account balance. For example, with 500 held and 800
		// required, 500 - 800 < 0 records NotEnoughPowder.
		if( Singleton<MyAccount>.Instance.Money_Powder - ReqPowder < 0 ) {
			m_NotUpgradeList.Add( e_UpgradableState.NotEnoughPowder );
		}

		m_CostGold.text = ReqGold.ToString("#,##0");

		string RemainTime = string.Empty;
		// Formats m_Equip.RemainTime, which holds either ReqTime or the running countdown,
		// depending on the branch above.
		Helper.PutRemainTimeEx2( m_Equip.RemainTime , out RemainTime );
		m_ReqTime.text = Helper.GetAppendString( "{0}" , RemainTime );

		SetItemStatInfo( DBInfo, ItemVar );		
	}

	/// <summary>
	/// The mode is stored before Show and UpdateItemWindow because both the caption and the stat
	/// preview read it.
	/// </summary>
	public void ShowItemWindow( ItemDefine.ReqUpgradeInfo ReqInfo , ItemDefine.Equip EquipItem , ItemDefine.e_UpgradeMode UpgradeMode ) {

		m_UpgradeMode = UpgradeMode;

		Show();

		UpdateItemWindow( EquipItem , ReqInfo );
	}


	/// <summary>
	/// Reopens the window for an item whose upgrade is under way, in countdown layout.
	/// m_UpgradeMode is left as it was. Items with Mode None are ignored.
	/// </summary>
	public void ShowItemWindow( ItemDefine.Equip EquipItem ) {

		if( EquipItem.Mode != e_UpgradeMode.None ) {
			Show();
			UpdateItemWindow( EquipItem , null );
		}
	}

	/// <summary>
	/// true gives the countdown layout (remaining time and the complete-now button). false gives
	/// the cost layout (time, gold, powder and the reinforce button). The two sets are always
	/// opposite.
	/// </summary>
	public void SetRemainTimeMode( bool bSet = true ) {
		m_RemainTime.gameObject.SetActive( bSet );
		m_ReqTime.gameObject.SetActive( !bSet );
		m_GoldIcon.gameObject.SetActive( !bSet );
		m_MoneyIcon.gameObject.SetActive( !bSet );
		m_ReqPowder.gameObject.SetActive( !bSet );
		m_CostGold.gameObject.SetActive( !bSet );
		m_CompleteNowBtn.gameObject.SetActive( bSet );
		m_ReinforceBtn.gameObject.SetActive( !bSet );
		
	}

	/// <summary>
	/// Countdown updates are ignored when the window is hidden, when they belong to a different
	/// item, or when the countdown label is not active. The item match is by reference.
	/// </summary>
	public void UpateRemainTime( ItemDefine.Equip equip ) {

		if( gameObject.activeSelf == false )return;

		if( m_Equip != equip )return;
		
		if( m_RemainTime.gameObject.activeSelf ) {
			string RemainTime;
			Helper.PutRemainTimeEx( equip.RemainTime , out RemainTime );
			m_RemainTime.text = Helper.GetAppendString( "{0}" , RemainTime );
		}
	}


	/// <summary>
	/// With bOnlyValue set, the stat names stay and only the numbers are blanked.
	/// </summary>
	public void ClearEquipStats( bool bOnlyValue = false ) {
		for( int i=0;i<3;++i ) {
			m_ItemStats[i].m_Value.text = string.Empty;
			m_ItemStats[i].m_AfterValue.text = string.Empty;
			if( bOnlyValue == false )m_ItemStats[i].m_Label.text = string.Empty;
		}
	}

	/// <summary>
	/// ixStat must be 0..2, the size of m_ItemStats.
	/// </summary>
	public void SetStatInfo( int ixStat , string Label , string Value , string AfterVal ) {
		m_ItemStats[ixStat].m_Label.text = Label;
		m_ItemStats[ixStat].m_Value.text = Value;
		m_ItemStats[ixStat].m_AfterValue.text = AfterVal;
	}

	/// <summary>
	/// Computes the stats the item will have after the operation and shows them beside its current
	/// StatInfo.
	/// </summary>
	void SetItemStatInfo( DBDefine.CommonItemInfo DBInfo ,
		DBDefine.ItemVarInfo ItemVar ) {
	
		// Reinforce previews the next level at the same grade. Grade mode previews level 1 of the
		// next grade. For example, Level 5 Grade 2 becomes Level 6 Grade 2, or Level 1 Grade 3.
		int Level = m_Equip.Level+1;
		int Grade = m_Equip.Grade;
		if( m_UpgradeMode == ItemDefine.e_UpgradeMode.Grade ) {
			Level = 1;
			Grade++;
		}

		ItemDefine.ItemBaseStats NewValue;
		// The fifth argument selects the base stat (1 Str, 2 Dex, 3 Dur, 4 Luc). Each stat is
		// paired with the item's own range for that stat.
		NewValue.Str = ItemHelper.CalcFirstStats(DBInfo, ItemVar , Grade , Level , 1 , m_Equip.StrRange , true );
		NewValue.Dex = ItemHelper.CalcFirstStats( DBInfo, ItemVar , Grade , Level , 2 , m_Equip.DexRange , true );
		NewValue.Dur = ItemHelper.CalcFirstStats( DBInfo, ItemVar , Grade , Level , 3 , m_Equip.DurRange , true );
		NewValue.Luc = ItemHelper.CalcFirstStats( DBInfo, ItemVar , Grade , Level , 4 , m_Equip.LucRange , true );

		// Per-item multipliers come from the stats table row that matches this item's index.
		DBDefine.StatsVarInfo Stats = Singleton<TableManager>.Instance.GetStatsInfo( ItemHelper.GetStatVarIndex( DBInfo.iIndex ) );

		// Each case casts m_Equip to the subclass its StatType names, builds the previewed values
		// and fills the three rows. Types with only two stats blank the third row.
		switch( m_Equip.StatType ) {
			case e_ItemStatType.Weapon : {
				ItemDefine.EquipWeapon EquipWeapon = m_Equip as ItemDefine.EquipWeapon;

				ItemDefine.WeaponStatInfo BeforeValue;
				// Attack scales with the product of Str and Dex and is floored before the cast.
				// For example, 0.5 * 10 * 12 = 60.
				float AddUpperAtk = Stats.fAtkUpvar * NewValue.Str * NewValue.Dex;
				BeforeValue.UpperAtk = (ulong)Mathf.Floor( AddUpperAtk );
				float AddLowerAtk = Stats.fAtkDownvar * NewValue.Str * NewValue.Dex;
				BeforeValue.LowerAtk = (ulong)Mathf.Floor( AddLowerAtk );
				BeforeValue.Critical = NewValue.Luc * Stats.fCrivar;
	
				// The option calculation receives the previewed values and the target Grade, not
				// the item's current grade.
				ItemHelper.CalcWeaponOption( EquipWeapon , BeforeValue , Grade );

				SetStatInfo( 0 , Helper.GetUIString("Stat_AtkUpper") , EquipWeapon.StatInfo.UpperAtk.ToString("#,##0") , BeforeValue.UpperAtk.ToString("#,##0") );
				SetStatInfo( 1 , Helper.GetUIString("Stat_AtkLower") , EquipWeapon.StatInfo.LowerAtk.ToString("#,##0") , BeforeValue.LowerAtk.ToString("#,##0") );
				SetStatInfo( 2 , Helper.GetUIString("Stat_Critical") , EquipWeapon.StatInfo.Critical.ToString("0.00%") , BeforeValue.Critical.ToString("0.00%") );
			} break;
			case e_ItemStatType.ArmorUpper : {
				ItemDefine.EquipArmorUpper EquipArmor = m_Equip as ItemDefine.EquipArmorUpper;

				ItemDefine.ArmorStatInfo BeforeValue;
				// Defence uses Dur * Luc. Guard chance uses (Dex + Luc) times the evasion factor
				// and is shown as a percentage.
				float AddDef = Stats.fDefUpvar * NewValue.Dur * NewValue.Luc;
				BeforeValue.Def = (ulong)Mathf.Floor( AddDef );
				BeforeValue.DefProb = (float)( NewValue.Dex + NewValue.Luc ) * Stats.fEvaupvar;

				ItemHelper.CalcArmorUpperOption( EquipArmor , BeforeValue , Grade );

				SetStatInfo( 0 , Helper.GetUIString("Stat_DefUpper") , EquipArmor.StatInfo.Def.ToString("#,##0") , BeforeValue.Def.ToString("#,##0") );
				SetStatInfo( 1 , Helper.GetUIString("Stat_GrdUpper") , EquipArmor.StatInfo.DefProb.ToString("0.00%") , BeforeValue.DefProb.ToString("0.00%") );
				SetStatInfo( 2 , string.Empty , string.Empty , string.Empty );
			} break;
			case e_ItemStatType.ArmorLower : {
				ItemDefine.EquipArmorLower EquipArmor = m_Equip as ItemDefine.EquipArmorLower;

				ItemDefine.ArmorStatInfo BeforeValue;
				float AddDef = Stats.fDefDownvar * NewValue.Dur * NewValue.Luc;
				BeforeValue.Def = (ulong)Mathf.Floor( AddDef );
				BeforeValue.DefProb = (float)( NewValue.Dex + NewValue.Luc ) * Stats.fEvadnvar;

				ItemHelper.CalcArmorLowerOption( EquipArmor , BeforeValue , Grade );

				SetStatInfo( 0 , Helper.GetUIString("Stat_DefLower") , EquipArmor.StatInfo.Def.ToString("#,##0") , BeforeValue.Def.ToString("#,##0") );
				SetStatInfo( 1 , Helper.GetUIString("Stat_GrdLower") , EquipArmor.StatInfo.DefProb.ToString("0.00%") , BeforeValue.DefProb.ToString("0.00%") );
				SetStatInfo( 2 , string.Empty , string.Empty , string.Empty  );
			} break;
			case e_ItemStatType.Outfit : {
				ItemDefine.EquipOutfit EquipOutfit = m_Equip as ItemDefine.EquipOutfit;

				ItemDefine.OutfitStatInfo BeforeValue;
				// Outfits preview upper and lower defence from the same Dur * Luc product with
				// different multipliers.
				BeforeValue.UpperDef = (ulong)Mathf.Floor( Stats.fDefUpvar * NewValue.Dur * NewValue.Luc );
				BeforeValue.LowerDef = (ulong)Mathf.Floor( Stats.fDefDownvar * NewValue.Dur * NewValue.Luc );
				ItemHelper.CalcOutfitOption( EquipOutfit , BeforeValue , Grade );

				SetStatInfo( 0 , Helper.GetUIString("Stat_DefUpper") , EquipOutfit.StatInfo.UpperDef.ToString("#,##0" ) , BeforeValue.UpperDef.ToString("#,##0") );
				SetStatInfo( 1 , Helper.GetUIString("Stat_DefLower") , EquipOutfit.StatInfo.LowerDef.ToString("#,##0" ) , BeforeValue.LowerDef.ToString("#,##0") );
				SetStatInfo( 2 , string.Empty , string.Empty , string.Empty  );


			}break;
			case e_ItemStatType.Ring : {
				ItemDefine.EquipRing EquipRing = m_Equip as ItemDefine.EquipRing;

				ItemDefine.RingStatInfo BeforeValue;
				// Ring HP uses Str * Dur. The row label is the literal "HP", not a localized
				// string.
				BeforeValue.HP = (long)Mathf.Floor( Stats.fHpvar2 * NewValue.Str * NewValue.Dur );
				BeforeValue.UpperDefProb = (float)( NewValue.Dex + NewValue.Luc ) * Stats.fEvaupvar;
				BeforeValue.LowerDefProb = (float)( NewValue.Dex + NewValue.Luc ) * Stats.fEvadnvar;
				ItemHelper.CalcRingOption( EquipRing , BeforeValue , Grade );

				SetStatInfo( 0 , "HP" , EquipRing.StatInfo.HP.ToString("#,##0") , BeforeValue.HP.ToString("#,##0") );
				SetStatInfo( 1 , Helper.GetUIString("Stat_GrdUpper") , EquipRing.StatInfo.UpperDefProb.ToString("0.00%") , BeforeValue.UpperDefProb.ToString("0.00%") );
				SetStatInfo( 2 , Helper.GetUIString("Stat_GrdLower") , EquipRing.StatInfo.LowerDefProb.ToString("0.00%") , BeforeValue.LowerDefProb.ToString("0.00%") );

			}break;
			case e_ItemStatType.Amulet : {
				ItemDefine.EquipAmulet EquipAmulet = m_Equip as ItemDefine.EquipAmulet;

				ItemDefine.AmuletStatInfo BeforeValue;
				BeforeValue.UpperAtk = (ulong)Mathf.Floor( Stats.fAtkUpvar * NewValue.Str * NewValue.Dex );
				BeforeValue.LowerAtk = (ulong)Mathf.Floor( Stats.fAtkDownvar * NewValue.Str * NewValue.Dex );
				// Amulets share the weapon attack formula, and double critical scales with Luc
				// alone.
				BeforeValue.DoubleCritical = (float)NewValue.Luc * Stats.fDcrivar;
				ItemHelper.CalcAmuletOption( EquipAmulet , BeforeValue , Grade );

				SetStatInfo( 0 , Helper.GetUIString("Stat_AtkUpper") , EquipAmulet.StatInfo.UpperAtk.ToString("#,##0") , BeforeValue.UpperAtk.ToString("#,##0") );
				SetStatInfo( 1 , Helper.GetUIString("Stat_AtkLower") , EquipAmulet.StatInfo.LowerAtk.ToString("#,##0") , BeforeValue.LowerAtk.ToString("#,##0") );
				SetStatInfo( 2 , Helper.GetUIString("Stat_DoubleCritical") , EquipAmulet.StatInfo.DoubleCritical.ToString("0.00%") , BeforeValue.DoubleCritical.ToString("0.00%") );

			}break;

		}

	}

	/// <summary>
	/// Switches to the countdown layout once the item reports that an upgrade has begun.
	/// </summary>
	public void StartUpgradeItem( ItemDefine.Equip equip ) {

		if( equip.Mode != ItemDefine.e_UpgradeMode.None ) {
			SetRemainTimeMode(); 
		}
	}

	public void OnClickReinforceBtn() {

		Singleton<SoundManager>.Instance.UIClickSound(); 

		// Only the first shortfall is reported. The method returns without sending a request or
		// closing the window.
		if( m_NotUpgradeList.Count > 0 ) {
			var e = m_NotUpgradeList[0];

			switch( e ) {
			case e_UpgradableState.NotEnoughGold:
				UI.ShopResult.ShowBuyFail(ItemHelper.GetDBCurrency(e_MoneyType.Gold));
				UI.MsgBar.ShowMessage(Helper.GetUIString("Not_Enough_Gold"));
				break;
			case e_UpgradableState.NotEnoughPowder:
				UI.ShopResult.ShowBuyFail(ItemHelper.GetDBCurrency(e_MoneyType.PsyPowder));
				UI.MsgBar.ShowMessage(Helper.GetUIString("Not_Enough_Powder"));
				break;
			}
			return;
		}

		// With mode None, no request is sent, but the window still closes below.
		switch( m_UpgradeMode ) {
		case ItemDefine.e_UpgradeMode.Reinforce :
			// request reinforce
			Singleton<NetworkManager>.Instance.Send_ReinforceEquip(  GetEquipUID() );
			break;
		case ItemDefine.e_UpgradeMode.Grade :
			// request upgrade
			Singleton<NetworkManager>.Instance.Send_UpgradeEquip( GetEquipUID() );
			break;
		}
				
		// Closing goes through UIPopupManager rather than _Close, so the popup stack stays
		// consistent.
		Singleton<UIPopupManager>.Instance.Close( this );
	}

	/// <summary>
	/// Hands the bound item to the complete-now dialog, if that dialog exists.
	/// </summary>
	public void OnClickCompleteNowBtn() {
		if( UI.CompleteNowDlg != null ) {
			UI.CompleteNowDlg.Show( m_Equip );
		}
	}


	public void Close() {
		// Only a visible window asks UIPopupManager to close it.
		if( IsShow() ) {
			Singleton<UIPopupManager>.Instance.Close( this );
		}
	}

	/// <summary>
	/// Clearing m_Equip makes later UpateRemainTime calls ignore updates until an item is bound
	/// again. Execute is the only shown caller.
	/// </summary>
	void _Close() {
		m_Equip = null;
		gameObject.SetActive( false );
	}

	public void OnClickCloseBtn() {
		Singleton<SoundManager>.Instance.UIClickSound(); 
		Singleton<UIPopupManager>.Instance.Close( this );
	}


	//===========================================================================
	// Implementations IEscProcessor
	//===========================================================================
	public void Execute() { 
		// Escape handling hides the window directly through _Close.
		_Close();
	}
};
