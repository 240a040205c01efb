/*
 * Request and reply packets for combo trees, item purchases, in-app purchase receipts and
 * inventory items, each derived from BasePacket. Each constructor sets the protocol id and packet
 * name, and most also set IsDelayPacket. GetSendData calls the base version first, adds the
 * request fields to dicSendData, and serializes the dictionary with FXJson.Write into m_SendData.
 * Receive calls base.Receive first and returns false when that fails. Otherwise it reads reply
 * fields by key and writes them into shared singletons (MyAccount, MyCharacter, MyInventory) and
 * UI screens. Several replies depend on UI or inventory state set before sending, such as
 * UI.ComboTree.SendOption or MyInventory.ReqInvenItem, and clear it once handled.
 */
using System.Collections.Generic;

using UnityEngine;

using NetworkDefine;

/// <summary>
/// Requests the status of one combo tree entry for the current character; m_ixCombo must be set
/// before sending because it is sent as i_treeidx.
/// </summary>
public class Packet_ComboStatus : BasePacket
{
	public int m_ixCombo;

	#region implemented abstract members of BasePacket

	public Packet_ComboStatus ()
	{
		eProtocol		= e_ProtocolID.Combo_GetComboStatus;
		PacketName		= "getstatuscombo";
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();
		
		// The character index is read from MyCharacter when GetSendData runs, so it follows
		// whichever character is current at that moment.
		dicSendData.Add ("s_charIndx", Singleton<MyCharacter>.Instance.GetCurrentCharIndex ());
		dicSendData.Add ("i_treeidx", m_ixCombo);
		
		m_SendData = FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false)
			return false;
		
		string s_CharIdx		= GetStringData ("s_CharIdx");
		int i_ComboIdx			= GetIntData ("i_Comboidx");
		
		return true;
	}

	#endregion
}

/// <summary>
/// Fetches a character's combo tree list. CharIdx and m_iOption fill the request, but Receive
/// chooses its handling from UI.ComboTree.SendOption, not from this field.
/// </summary>
public class Packet_ComboTree : BasePacket
{
	/// <summary>
	/// Sent as i_Option; it is 0 unless the caller changes it before sending.
	/// </summary>
	public int m_iOption	= 0;
	
	public string CharIdx;
	
	#region implemented abstract members of BasePacket
	
	public Packet_ComboTree ()
	{
		eProtocol		= e_ProtocolID.Combo_GetComboTree;
		PacketName		= "combotree";
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();
		
		dicSendData.Add ("s_charIndx", CharIdx);
		dicSendData.Add ("i_Option", m_iOption);
		m_SendData = FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false)
			return false;

		// Replies are processed only while the combo tree UI has IsSendComboList raised. Option 0
		// updates slot states, option 1 fills the special combo list, and any other value is
		// ignored while still returning true.
		if (UI.ComboTree.IsSendComboList) {
			switch (UI.ComboTree.SendOption) {
				case 0:
					ProcessComboTreeUI ();
				break;
				case 1:
					ProcessComboSpecialUI ();
				break;
				default:
				break;
			}
		}
	
		
		return true;
	}

	/// <summary>
	/// Applies each list_ComboTree entry to the character's matching slot info. It then clears the
	/// UI request state and calls NetworkManager.Send_ComboTree for the same character with 1,
	/// chaining the special-combo request after the tree update.
	/// </summary>
	private void ProcessComboTreeUI ()
	{
		string s_CharIdx		= GetStringData ("s_CharIdx");
		ObjectDefine.BaseCharacterInfo chinfo	= Singleton<MyCharacter>.Instance.GetInfo (s_CharIdx);
		if( null == chinfo ) {
			Helper.Log ("해당 캐릭터가 존재하지 않습니다.");
		} 
		
		object[] list_Combotree = GetListData ("list_ComboTree");
		for( int i = 0; i < list_Combotree.Length; ++i ) {
			Dictionary<string, object> dic = list_Combotree [i] as Dictionary<string, object>;
			
			int i_ComboBoxIdx	= GetIntData ("i_Index", dic);
			long l_RemainTime	= GetLongData ("l_Time", dic);
			
			float f_RemainTime				= 0f;
			ComboTreeDefine.eComboTreeSlotState state = ComboTreeDefine.eComboTreeSlotState.None;
			
			// Entries with no matching slot info for this character and index are skipped
			// entirely.
			ComboTreeDefine.ComboTreeSlotInfo slotinfo	= ComboTreeDefine.ComboTreeSlotInfo.GetComboTreeSlotInfo (chinfo, i_ComboBoxIdx);
			if( slotinfo != null ) {
				bool setOpenTime	= false;
				// An l_Time of exactly 1 marks a slot that is already open: it becomes Usable with
				// a remaining time of 0. Any other value goes through Helper.GetRemainTime and the
				// slot is Opening. A remaining time of 0 still counts as opened for the equip
				// check below, while a nonzero one is logged with the slot's concept tab and
				// position.
				if( 1 == l_RemainTime ) {
					state 			= ComboTreeDefine.eComboTreeSlotState.Usable;
					setOpenTime		= true;
				}
				else {
					state 		= ComboTreeDefine.eComboTreeSlotState.Opening;
					
					Helper.GetRemainTime (l_RemainTime, out f_RemainTime);
					if( 0f == f_RemainTime ) {
						setOpenTime	= true;
					}
					else {
						Helper.LogFormat ("concept:{0}, position:{1}", slotinfo.DBInfo.TreeIndex.ConceptTab, slotinfo.DBInfo.TreeIndex.SlotPosition );
					}
				}
				
				// 장착여부 확인
				int idx	= chinfo.GetSlotIndex (slotinfo.DBInfo.iComboBoxIdx);
				// Equiped replaces the state only when the combo box index is found among the
				// character's slots (not -1) and the opening counts as done. For example, l_Time 1
				// with slot index 2 gives Equiped, l_Time 1 with -1 stays Usable, and a slot with
				// time still left stays Opening even if equipped.
				if( -1 != idx && setOpenTime ) {
					state		= ComboTreeDefine.eComboTreeSlotState.Equiped;
				}
				
				// ResumeOpen is called for every slot found, after both the remaining time and the
				// new state have been written.
				slotinfo.fRemainTime				= f_RemainTime;
				slotinfo.State						= state;
				slotinfo.ResumeOpen ();
			}
		}
		
		// Lowering IsSendComboList and setting SendOption to -1 means a later reply is ignored
		// until the UI raises the flag again.
		if( UI.ComboTree != null ) {
			UI.ComboTree.IsSendComboList					= false;
			UI.ComboTree.SendOption							= -1;
		}

		Singleton<NetworkManager>.Instance.Send_ComboTree (s_CharIdx, 1);
	}

	/// <summary>
	/// Registers every returned combo box index as a special combo for the character, then notifies
	/// the combo tree UI that the list has arrived. This path does not reset IsSendComboList or
	/// SendOption.
	/// </summary>
	private void ProcessComboSpecialUI ()
	{
		string s_CharIdx		= GetStringData ("s_CharIdx");
		ObjectDefine.BaseCharacterInfo chinfo	= Singleton<MyCharacter>.Instance.GetInfo (s_CharIdx);
		if( null == chinfo ) {
			Helper.Log ("해당 캐릭터가 존재하지 않습니다.");
		} 
		
		object[] list_Combotree = GetListData ("list_ComboTree");
		for( int i = 0; i < list_Combotree.Length; ++i ) {
			Dictionary<string, object> dic = list_Combotree [i] as Dictionary<string, object>;
			
			int i_ComboBoxIdx		= GetIntData ("i_Index", dic);
			long l_RemainTime		= GetLongData ("l_Time", dic);
			
			UI.ComboTree.AddSpecial (s_CharIdx, i_ComboBoxIdx);
		}
		
		UI.ComboTree.OnReceiveComboTree (s_CharIdx);
	}
	
	#endregion
}

/// <summary>
/// Equips combo m_ixCombo into slot m_ixSlot of the current character. The reply carries the full
/// slot layout, not just the changed slot.
/// </summary>
public class Packet_EquipCombo : BasePacket
{
	public int m_ixCombo;
	public int m_ixSlot;

	#region implemented abstract members of BasePacket

	public Packet_EquipCombo ()
	{
		eProtocol		= e_ProtocolID.Combo_EqiupCombo;
		PacketName		= "comboequip";
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();
		
		dicSendData.Add ("s_charIndx", Singleton<MyCharacter>.Instance.GetCurrentCharIndex ());
		dicSendData.Add ("i_comboIdx", m_ixCombo);
		dicSendData.Add ("i_slot", m_ixSlot);
		
		// The analytics event is logged while the request is built, before any reply, so it is
		// recorded whether or not the equip succeeds.
		GoogleAnalyticsController.Instance.EventLog ("Combo", "Equip" + m_ixCombo, m_ixSlot + "Slot", 1);
		
		m_SendData = FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false)
			return false;
		
		string s_CharIdx	= GetStringData ("s_CharIdx");
		// The reply is read as a fixed five slots. The keys are built from the i_Slot{0} pattern
		// with the loop index, and array position i holds the combo in slot i.
		int i_ComboSlotCount	= 5;
		int[] i_ComboIdx		= new int[i_ComboSlotCount];
		
		for (int i=0; i<i_ComboSlotCount; i++)
			i_ComboIdx[i] = GetIntData (Helper.GetAppendString ("i_Slot{0}", i.ToString ()));
		
		UI.ComboTree.ComboBoxUI.OnReceiveEquipComboList (i_ComboIdx);
		// The battle UI may be absent, so it is refreshed only when present, using the current
		// scene type.
		if( UI.Battle != null ) {
			UI.Battle.UpdateCurrentCharSlotInfo (Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
		}

		return true;
	}

	#endregion
}

/// <summary>
/// Same request as Packet_EquipCombo but for an explicit character, m_CharIdx, which must be set
/// before sending. The reply carries no slot data and only notifies the combo box UI.
/// </summary>
public class Packet_EquipExCombo : BasePacket
{
	public string m_CharIdx;
	public int m_ixCombo;
	public int m_ixSlot;

	#region implemented abstract members of BasePacket

	public Packet_EquipExCombo ()
	{
		eProtocol		= e_ProtocolID.Combo_EqiupExCombo;
		PacketName		= "excomboequip";
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();
		
		dicSendData.Add ("s_charIndx", m_CharIdx);
		dicSendData.Add ("i_comboIdx", m_ixCombo);
		dicSendData.Add ("i_slot", m_ixSlot);
		
		GoogleAnalyticsController.Instance.EventLog ("Combo", "Equip" + m_ixCombo, m_ixSlot + "Slot", 1);
		
		m_SendData = FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false) {
			return false;
		}
		
		UI.ComboTree.ComboBoxUI.OnReceiveEquipExCombo ();

		return true;
	}

	#endregion
}

/// <summary>
/// Starts unlocking combo tree entry m_ixCombo for the current character. The reply's combo index,
/// gold, remaining points and time are handed to the combo tree UI; MyAccount is not updated here.
/// </summary>
public class Packet_UnlockCombo : BasePacket
{
	public int m_ixCombo;

	#region implemented abstract members of BasePacket

	public Packet_UnlockCombo ()
	{
		eProtocol		= e_ProtocolID.Combo_Unlock;
		PacketName		= "unlock";
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();

		dicSendData.Add ("s_UUID", Singleton<MyAccount>.Instance.UserUID );
		dicSendData.Add ("s_charIndx", Singleton<MyCharacter>.Instance.GetCurrentCharIndex ());
		dicSendData.Add ("i_treeidx", m_ixCombo);
		
		GoogleAnalyticsController.Instance.EventLog ("Combo", "Learn", m_ixCombo.ToString (), 0);
		
		m_SendData = FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false)
			return false;
		
		string s_CharIdx	= GetStringData ("s_CharIdx");
		int i_ComboIdx		= GetIntData ("i_ComboIdx");
		long i_Gold			= GetLongData ("i_Gold");
		int i_RemainPoint	= GetIntData ("i_RemainPoint");
		long l_Time			= GetLongData ("l_Time");
		
		UI.ComboTree.OnReceiveComboUnlock ( i_ComboIdx, i_Gold, i_RemainPoint, l_Time );
		// Achievement progress depends on the character's player slot. Slot 0 increments the first
		// combo research achievement, slot 1 the second, and any other slot increments neither.
		if( Singleton<MyCharacter>.Instance.GetPlayerSlot (s_CharIdx) == 0 ) 
		{
			// 업적 - 콤보연구
			CGooglePlayService.IncrementingAchievement ("ACHIEVEMENT_ID_COMBO_RESEARCH_1", 1);
		}
		else if( Singleton<MyCharacter>.Instance.GetPlayerSlot (s_CharIdx) == 1 ){
			// 업적 - 콤보연구 II
			CGooglePlayService.IncrementingAchievement ("ACHIEVEMENT_ID_COMBO_RESEARCH_2", 1);
		}
		return true;
	}

	#endregion
}

/// <summary>
/// Completes a combo unlock immediately for m_ixComboTree. The reply's combo index, cash, powder
/// and time are passed only to OnReceiveComboUnlockNow; account balances are not set in this
/// method.
/// </summary>
public class Packet_UnlockComboNow : BasePacket
{
	public int m_ixComboTree;
	
	#region implemented abstract members of BasePacket
	
	public Packet_UnlockComboNow ()
	{
		eProtocol		= e_ProtocolID.Combo_UnlockNow;
		PacketName		= "unlocknow";
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();
		
		dicSendData.Add ("s_UUID", Singleton<MyAccount>.Instance.UserUID );
		dicSendData.Add ("s_charIndx", Singleton<MyCharacter>.Instance.GetCurrentCharIndex ());
		dicSendData.Add ("i_treeidx", m_ixComboTree);
		
		m_SendData = FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false)
			return false;
		
		string s_CharIdx	= GetStringData ("s_CharIdx");
		int i_ComboIdx		= GetIntData ("i_ComboIdx");
		int i_Cash			= GetIntData ("i_Cash");
		int i_Powder		= GetIntData ("i_Powder");
		long l_Time			= GetLongData ("l_Time");
		
		UI.ComboTree.OnReceiveComboUnlockNow (  i_ComboIdx, i_Cash, i_Powder, l_Time );
		
		return true;
	}
	
	#endregion
}

/// <summary>
/// Sends a purchase receipt under the Android purchase protocol and credits i_AddCash through
/// AddCash, while other packets here set balances with SetCash. Unlike most packets in this file,
/// it does not set IsDelayPacket.
/// </summary>
public class Packet_IAPCheck : BasePacket
{
	/// <summary>
	/// Receipt text given to the constructor; it is sent unchanged as s_Recipt.
	/// </summary>
	string send_recipt = string.Empty;
	public Packet_IAPCheck( string recipt )
	{
		PacketName		=	"iapandroid";
		eProtocol		=	NetworkDefine.e_ProtocolID.IAP_Android;

		send_recipt = recipt;
	}

	protected override void GetSendData ()
	{
		base.GetSendData ();
		dicSendData.Add ("s_UUID"	, Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add ("s_Recipt"	, send_recipt);
		m_SendData = FXJson.Write (dicSendData);
	}

	public override bool Receive ()
	{
		if (base.Receive () == false) {
			return false;
		}

		int addCash = GetIntData ("i_AddCash");
		Singleton<MyAccount>.Instance.AddCash (addCash);
		return true;
	}
}

/// <summary>
/// Same request fields and reply handling as Packet_IAPCheck, but sent under its own packet name
/// and protocol id.
/// </summary>
public class Packet_IAPOneStore : BasePacket
{
	string send_recipt = string.Empty;
	public Packet_IAPOneStore( string recipt )
	{
		PacketName		=	"iaponestore";
		eProtocol		=	NetworkDefine.e_ProtocolID.IAP_OneStore;
		
		send_recipt = recipt;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();
		dicSendData.Add ("s_UUID"	, Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add ("s_Recipt"	, send_recipt);
		m_SendData = FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false) {
			return false;
		}
		
		int addCash = GetIntData ("i_AddCash");
		Singleton<MyAccount>.Instance.AddCash (addCash);
		return true;
	}
}


/// <summary>
/// Buys shop entry m_iBuyIndex m_Count times; the count is 1 unless changed before sending. The
/// reply replaces the account's gold, powder, essence and cash, and may describe a newly created
/// piece of equipment.
/// </summary>
public class Packet_BuyItem : BasePacket
{
	public int m_iBuyIndex;
	public int m_Count;
	
	#region implemented abstract members of BasePacket
	
	public Packet_BuyItem ()
	{
		eProtocol		= e_ProtocolID.Item_Buy;
		PacketName		= "buyitem";
		IsDelayPacket	= true;
		m_Count			= 1;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();
		
		dicSendData.Add ("s_UUID", Singleton<MyAccount>.Instance.UserUID );
		dicSendData.Add ("s_charIndx", Singleton<MyCharacter>.Instance.GetCurrentCharIndex ());
		dicSendData.Add ("i_buyidx", m_iBuyIndex);
		dicSendData.Add ("i_Count", m_Count);
		
		GoogleAnalyticsController.Instance.EventLog ("Item", "Buy", m_iBuyIndex.ToString(), m_Count);
		
		m_SendData = FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false) {
			return false;
		}
		// Gold is captured before SetGold so the log can show the amount spent. For example, 5000
		// before and 3500 after logs 1500.
		long i_PrevGold 	= Singleton<MyAccount>.Instance.Money_Gold;

		long i_Gold			= GetLongData ("i_Gold");
		int i_Powder		= GetIntData ("i_Powder");
		int i_Essence		= GetIntData ("i_Essence");
		int i_Cash			= GetIntData ("i_Cash");
		
		// The ticket count is set only when the reply contains i_Ticket, so purchases without it
		// leave the ticket count unchanged.
		if (FindKey ("i_Ticket")) {
			Singleton<MyAccount>.Instance.SetHardCoreTicket (GetIntData ("i_Ticket"));
		}
		
		Singleton<MyAccount>.Instance.SetGold (i_Gold);
		Singleton<MyAccount>.Instance.SetMoneyPowder (i_Powder);
		Singleton<MyAccount>.Instance.SetMoneyEssence (i_Essence);
		Singleton<MyAccount>.Instance.SetCash (i_Cash);

		{
			Helper.LogFormat("PrevGold:{0} CurGold:{1} 빠져나간 금액:{2}",i_PrevGold,i_Gold,i_PrevGold-i_Gold);
		}
		
		int i_Option		= 0;
		ItemDefine.Equip pNewEquip	= null;
		Dictionary<string, object> NewItem = GetSubDictory ("NewItem");
		// NewItem becomes equipment only when it exists and b_Empty is 0. Otherwise pNewEquip
		// stays null and i_Option stays 0.
		if ( null != NewItem && 0 == GetIntData ("b_Empty", NewItem) ) {
			string	s_UID		= GetStringData ("s_UID", NewItem);
			int i_ItemIdx		= GetIntData ("i_Index", NewItem );
			int i_Str			= GetIntData ("i_Str", NewItem );
			int i_Dex			= GetIntData ("i_Dex", NewItem );
			int i_Dur			= GetIntData ("i_Dur", NewItem );
			int i_Luk			= GetIntData ("i_Luk", NewItem );
			
			if (FindKey ("i_Option", NewItem)) {
				i_Option = GetIntData ("i_Option", NewItem);
			}
			int tableIndex		= ItemHelper.GetTableIndex (i_ItemIdx);
			DBDefine.CommonItemInfo pData	= Singleton<TableManager>.Instance.GetItemInfo (tableIndex);
			// If the item table has no row for the derived table index, no equipment is built and
			// the shop result receives null.
			if( null != pData ) {
				pNewEquip		= ItemDefine.ItemCreator.CreateEquip (pData.iKind, pData.iType);
				pNewEquip.TableIndex	= tableIndex;
				ItemHelper.ParseIndex (pNewEquip, i_ItemIdx);
				
				pNewEquip.Level		= GetIntData ("i_Level", NewItem);
				pNewEquip.Grade		= GetIntData ("i_Grade", NewItem);

				pNewEquip.StrRange 	= i_Str;
				pNewEquip.DexRange	= i_Dex;
				pNewEquip.DurRange	= i_Dur;
				pNewEquip.LucRange	= i_Luk;
				
				// Level, grade and all four stat ranges are assigned before CalcStat, so the
				// calculation works on this reply's values.
				pNewEquip.CalcStat ();

				if( 0 < i_Option ) {
					pNewEquip.Option.DBInfo		= Singleton<TableManager>.Instance.GetItemOption (i_Option);
				}
			}
		}

		// The special combo purchase flow takes priority over the shop. The built equipment is
		// passed on only when the shop UI is shown, and this method never adds it to any
		// inventory.
		if (UI.ComboTree.ComboBoxUI.IsBuySpecialCombo ()) {
			UI.ComboTree.ComboBoxUI.OnBuySpecialCombo ();
		} else if (UI.ShopUI.IsShow ()) {
			UI.ShopUI.ShowBuyResult (i_Gold, i_Option, pNewEquip);
			pNewEquip			= null;
		}
		
		return true;
	}

	#endregion
}

/// <summary>
/// Rebuilds one character's inventory from the server list. It clears the inventory, recreates each
/// item with its stats, option, level, grade, upgrade timer and grade limit, then flags finished
/// upgrades and refreshes the battle inventory view.
/// </summary>
public class Packet_CheckItem : BasePacket
{
	public string m_CharID;

	#region implemented abstract methods

	public Packet_CheckItem ()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Item_Check;
		PacketName		= "itemlist";
		IsDelayPacket	= true;
	}

	protected override void GetSendData ()
	{
		base.GetSendData ();

		dicSendData.Add ("s_charIndx", m_CharID);
		m_SendData			= FXJson.Write (dicSendData);

		GoogleAnalyticsController.Instance.EventLog ("Item", "Open", "Inventory", 1);
	}

	public override bool Receive ()
	{
		if (base.Receive () == false) {
			return false;
		}

		string s_CharIdx		= GetStringData ("s_CharIdx");
		ObjectDefine.BaseCharacterInfo chinfo	= Singleton<MyCharacter>.Instance.GetInfo (s_CharIdx);
		// An unknown character returns true without clearing or changing any inventory.
		if( null == chinfo ) {
			Helper.Log ("해당 캐릭터가 존재하지 않습니다.");
			return true;
		}

		// 받은 데이터를 처리한다.
		CharInventory charInven		= Singleton<MyInventory>.Instance.GetInventory (chinfo.CharacterUID);
		// Clearing first makes the reply replace the inventory contents instead of merging into
		// them.
		charInven.ClearAll();
		
		int i_OwnPlayerIndex		= Singleton<MyCharacter>.Instance.GetPlayerSlot (chinfo.CharacterUID);
		
		ItemDefine.Equip pNewEquip	= null;
		
		List<ItemDefine.Equip> list_TimeCheck = new List<ItemDefine.Equip>();

		object[] list_Item			= GetListData ("list_Item");
		int ChargeComplete = 0;

		for( int i = 0; i < list_Item.Length; ++i ) {
			
			Dictionary<string, object> item = list_Item [i] as Dictionary<string, object>;
			
			string s_UID			= GetStringData ("s_UID", item);
			int i_Index				= GetIntData ("i_Index", item );
			int tableIndex			= ItemHelper.GetTableIndex (i_Index);
			DBDefine.CommonItemInfo pData	= Singleton<TableManager>.Instance.GetItemInfo (tableIndex);
			
			// Entries with no table row are skipped, and so is a UID already added earlier in this
			// same reply, since the inventory was just cleared.
			if ( null == pData || charInven.FindItem (pData.iKind, s_UID) ) {
				continue;
			}
			
			int i_Str				= GetIntData ("i_Str", item );
			int i_Dex				= GetIntData ("i_Dex", item );
			int i_Dur				= GetIntData ("i_Dur", item );
			int i_Luk				= GetIntData ("i_Luk", item );
			
			ItemDefine.InvenItem newItem	= ItemDefine.ItemCreator.CreateInvenItem (pData.iKind, pData.iType);
			newItem.BaseInfo.strUID		= s_UID;
			newItem.BaseInfo.TableIndex	= tableIndex;
			newItem.BaseInfo.OwnPlayer	= i_OwnPlayerIndex;

			// Only equipable items are cast to Equip and moved to the Inventory location here.
			if (newItem.BaseInfo.bEquipable) {
				pNewEquip				= newItem.BaseInfo as ItemDefine.Equip;
				pNewEquip.ChangeLocation (ItemDefine.e_ItemLocationType.Inventory);
			}
			
			// An option value of 0 or less leaves the item without an option.
			if (FindKey ("i_Option", item)) {
				int i_Option	= GetIntData ("i_Option", item );
				if( 0 < i_Option ) {
					newItem.BaseInfo.Option.BuffOptionIndex = i_Option;
					newItem.BaseInfo.Option.DBInfo	= Singleton<TableManager>.Instance.GetItemOption (i_Option);
				}
			}
			
			ItemHelper.ParseIndex (newItem.BaseInfo, i_Index);
			newItem.BaseInfo.Level	= GetIntData ("i_Level", item);
			newItem.BaseInfo.Grade	= GetIntData ("i_Grade", item);

			ItemHelper.SetItem (chinfo, newItem.BaseInfo, i_Str, i_Dex, i_Dur, i_Luk);

			// An i_Status above 0 is an upgrade in progress: it is cast to e_UpgradeMode and
			// resumed with the time left until l_CompleteTime. A value of -1 marks a new item and
			// raises the inventory tab alert, while 0 and other negatives change nothing.
			if (FindKey ("i_Status", item)) {
				int i_Status		= GetIntData ("i_Status", item);
				if( 0 < i_Status ) {
					float f_RemainTime	= 0f;
					long l_EndTime		= GetLongData ("l_CompleteTime", item);
					Helper.GetRemainTime (l_EndTime, out f_RemainTime);
					if (newItem.BaseInfo.bEquipable) {
						if( pNewEquip != null ) {
							pNewEquip.ResumeUpgrade ( f_RemainTime, ( ItemDefine.e_UpgradeMode )i_Status, ItemDefine.e_ItemLocationType.Inventory );
						}
						// A remaining time of 0 means the upgrade has already finished. The item
						// is counted and kept in list_TimeCheck, so the list_Complete pass below
						// does not add it to MyInventory's complete items a second time.
						if( 0f == f_RemainTime ) {
							// 업그레이드 완료 일때
							++ChargeComplete;
							list_TimeCheck.Add (pNewEquip);
						}
					}
				}
				else if( -1 == i_Status ) {
					// new item
					newItem.bNew = true;

					// 인벤 탭 알림
					UI.EquipInven.AlertNewInTab (pNewEquip, true);
				}
			}

			// Every added item reads i_Rare and takes its grade limit from the matching rate table
			// row.
			int i_Rare				= GetIntData ("i_Rare", item);
			DBDefine.RateInfo rateInfo	= Singleton<TableManager>.Instance.GetRateInfo (i_Rare);
			
			newItem.BaseInfo.GradeLimit	= rateInfo.iGradeLimit;

			charInven.AddItem (newItem);
		}
		
		bool IsLoadInvenPacket = false;
		// list_Complete holds item UIDs. Each one found in the inventory that is equipable is
		// flagged complete, and it is added to MyInventory's complete items unless list_TimeCheck
		// already holds it.
		if( FindKey ("list_Complete") ) {
			object[] list_Complete		= GetListData ("list_Complete");
			for( int j = 0; j < list_Complete.Length; ++j ) {
				string s_ItemIndex		= list_Complete [j] as string;
				
				ItemDefine.InvenItem invenItem	= charInven.GetItem (s_ItemIndex);
				if( invenItem != null ) {
					if( invenItem.BaseInfo.bEquipable ) {
						
						pNewEquip			= (invenItem.BaseInfo as ItemDefine.Equip);
						
						// 인벤에 복사본 데이터를 넣고 서버에서 체크을 요청.
						if( pNewEquip != null ) {
							pNewEquip.bCompltete	= true;
							
							if( !list_TimeCheck.Contains (pNewEquip )) {
								Singleton<MyInventory>.Instance.AddCompleteItem (pNewEquip);
							}
						}
					}
				}
			}
			IsLoadInvenPacket			= list_Complete.Length > 0;
		}

		GameDefine.e_SceneType SceneState = Singleton<SceneLoadingManager>.Instance.GetCurrentScene ();

		// The view is refreshed only in the battle scene and only while the equipment inventory UI
		// is shown; other scenes just keep the rebuilt data.
		switch (SceneState){
		case GameDefine.e_SceneType.Battle:
			if( UI.EquipInven.IsShow () ) {
				UI.EquipInven.RefreshInven ();
				UI.EquipInven.UpdateAlertTabInven ();
			}
		break;
		}

		list_TimeCheck.Clear ();
		return true;
	}

	#endregion
}

/// <summary>
/// Asks whether any item upgrade has completed for character m_CharIndex, with IsDelayPacket set to
/// false. A true b_Complete raises the inventory alert and, when the menu exists, its badge. The
/// result is passed to OnReceiveCheckCompleteItem whether it is true or false.
/// </summary>
public class Packet_CompleteItem : BasePacket
{
	public string m_CharIndex;
	
	#region implemented abstract methods
	
	public Packet_CompleteItem ()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Item_CompleteCheck;
		PacketName		= "itemcheck";
		IsDelayPacket	= false;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();
		
		dicSendData.Add ("s_charIndx", m_CharIndex);
		m_SendData			= FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false) {
			return false;
		}
		
		bool isComplete		= GetBoolData ("b_Complete");
		if (isComplete) {
			Singleton<MyInventory>.Instance.IsAlert		= true;
			if( UI.Menu != null ) {
				UI.Menu.SetAlertInven ();
				Debug.LogFormat("Packet_CompleteItem");
			}
		}
		Singleton<MyInventory>.Instance.OnReceiveCheckCompleteItem (isComplete);
		return true;
	}
	
	#endregion
}

/// <summary>
/// Requests details for item m_strItemIndex, then opens the reinforce or grade upgrade window with
/// the costs from the reply, according to UI.EquipInven.InfoState.
/// </summary>
public class Packet_DetailItem : BasePacket
{
	public string m_strItemIndex;

	#region implemented abstract methods

	public Packet_DetailItem ()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Item_Detail;
		PacketName		= "detailitem";
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();
		
		dicSendData.Add ("s_itemidx", m_strItemIndex);
		
		m_SendData = FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false) {
			return false;
		}
		
		switch ( ItemDefine.e_UpgradeMode.None ) {

				case ItemDefine.e_UpgradeMode.Reinforce:
				case ItemDefine.e_UpgradeMode.Grade:
				break;

			case ItemDefine.e_UpgradeMode.None:
			{
				// ReqReinforce reads its costs from json_Reinforce and ReqUpgrade from
				// json_Upgrade. If that sub-object is missing, the window still opens with a
				// default ReqUpgradeInfo. Both branches read MyInventory.ReqInvenItem, which must
				// be set before the request is sent.
				if (UI.EquipInven.InfoState == e_ItemInfoState.ReqReinforce) {
					ItemDefine.ReqUpgradeInfo reqinfo	= new ItemDefine.ReqUpgradeInfo ();
					
					if (FindKey ("json_Reinforce")) {
						Dictionary<string, object> reinforce	= GetSubDictory ("json_Reinforce");
						reqinfo.Gold	= GetLongData ("reqgold", reinforce);
						reqinfo.Powder	= GetIntData ("reqpowder", reinforce);
						reqinfo.ReqTime	= GetIntData ("reqtime", reinforce);
						reqinfo.Mode	= ItemDefine.e_UpgradeMode.Reinforce;
					}
					
					UI.Reinforce.ShowItemWindow (reqinfo, Singleton<MyInventory>.Instance.ReqInvenItem.EquipItem, ItemDefine.e_UpgradeMode.Reinforce);
				}
				else if (UI.EquipInven.InfoState == e_ItemInfoState.ReqUpgrade) {
					ItemDefine.ReqUpgradeInfo reqinfo	= new ItemDefine.ReqUpgradeInfo ();
					
					if (FindKey ("json_Upgrade")) {
						Dictionary<string, object> upgrade	= GetSubDictory ("json_Upgrade");
						reqinfo.Gold	= GetLongData ("reqgold", upgrade);
						reqinfo.Powder	= GetIntData ("reqpowder", upgrade);
						reqinfo.ReqTime	= GetIntData ("reqtime", upgrade);
						reqinfo.Mode	= ItemDefine.e_UpgradeMode.Grade;
					}
					
					UI.Reinforce.ShowItemWindow (reqinfo, Singleton<MyInventory>.Instance.ReqInvenItem.EquipItem, ItemDefine.e_UpgradeMode.Grade);
				}
				break;
			}
		}
		
		// InfoState and ReqInvenItem are reset after every successful reply, whatever the state
		// was, so each request context is used only once.
		UI.EquipInven.InfoState		= e_ItemInfoState.None;
		Singleton<MyInventory>.Instance.ReqInvenItem		= null;
		
		return true;
	}
	
	#endregion
}

/// <summary>
/// Equips item m_strItemIndx into slot m_SlotPosition for character m_CharIndx. On reply, the slot
/// comes from i_Equipslot, while the equipped UID is taken from MyInventory.ReqInvenItem, which
/// must still be set.
/// </summary>
public class Packet_EquipmentItem : BasePacket
{
	public int m_SlotPosition;
	public string m_strItemIndx;
	public string m_CharIndx;

	#region implemented abstract methods

	public Packet_EquipmentItem ()
	{
		eProtocol		= e_ProtocolID.Item_Equipment;
		PacketName		= "changeequipment";
		IsDelayPacket	= true;
	}

	protected override void GetSendData ()
	{
		base.GetSendData ();

		dicSendData.Add ("s_charIndx", m_CharIndx);
		dicSendData.Add ("i_slot", m_SlotPosition);
		dicSendData.Add ("s_itemIndx", m_strItemIndx);
		m_SendData		= FXJson.Write (dicSendData);
	}

	public override bool Receive ()
	{
		if (base.Receive () == false) {
			return false;
		}

		int i_Position	= GetIntData ("i_Equipslot");
		string strUID	= GetStringData ("s_ItemIndex");

		ObjectDefine.BaseCharacterInfo CurrentCharinfo	= Singleton<MyCharacter>.Instance.CurrentCharInfo;
		ObjectDefine.BaseCharacterInfo wearerCharInfo	= null;

		BattleObject pWearer			= UI.EquipInven.GetCurrentUIPlayer ();
		// With no player shown in the equipment UI, nothing is equipped and ReqInvenItem is kept.
		// Otherwise ReqInvenItem is cleared, even when the player has no character info.
		if (pWearer != null) {
			wearerCharInfo				= pWearer.thisBaseCharInfo;
			if( null != wearerCharInfo ) {
				wearerCharInfo.EquipSlot (i_Position, Singleton<MyInventory>.Instance.ReqInvenItem.EquipItem.strUID );
				// ChangeMaterial is called after EquipSlot has updated the character's slot.
				pWearer.ChangeMaterial ();
			}

			Singleton<MyInventory>.Instance.ReqInvenItem = null;
		}
		
		return true;
	}

	#endregion
}

/// <summary>
/// Requests a random item for the current character and adds the single item described by
/// json_GambleItem to that character's inventory, built the same way as one entry in
/// Packet_CheckItem.
/// </summary>
public class Packet_GambleItem : BasePacket
{
	#region implemented abstract methods
	
	public Packet_GambleItem ()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Item_Gamble;
		PacketName		= "gambleitem";
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData ()
	{
		base.GetSendData ();

		dicSendData.Add ("s_UUID", Singleton<MyAccount>.Instance.UserUID );
		dicSendData.Add ("s_charIndx", Singleton<MyCharacter>.Instance.GetCurrentCharIndex ());
		m_SendData			= FXJson.Write (dicSendData);
	}
	
	public override bool Receive ()
	{
		if (base.Receive () == false) {
			return false;
		}
	

		string s_ItemIdx		= GetStringData ("s_ItemIdx");

		ObjectDefine.BaseCharacterInfo chinfo	= Singleton<MyCharacter>.Instance.CurrentCharInfo;
		
		// 받은 데이터를 처리한다.
		CharInventory charInven		= Singleton<MyInventory>.Instance.GetInventory (chinfo.CharacterUID);
		
		int i_OwnPlayerIndex		= Singleton<MyCharacter>.Instance.GetPlayerSlot (chinfo.CharacterUID);
		
		Dictionary<string, object> item	= GetSubDictory ("json_GambleItem");
		
		int i_Index				= GetIntData ("i_Index", item );
		int tableIndex			= ItemHelper.GetTableIndex (i_Index);
		DBDefine.CommonItemInfo pData	= Singleton<TableManager>.Instance.GetItemInfo (tableIndex);
		
		// An item with no table row, or whose UID is already in the inventory, is ignored, and the
		// reply still counts as a success.
		if ( null == pData || charInven.FindItem (pData.iKind, s_ItemIdx) ) {
			return true;
		}
		
		int i_Str				= GetIntData ("i_Str", item );
		int i_Dex				= GetIntData ("i_Dex", item );
		int i_Dur				= GetIntData ("i_Dur", item );
		int i_Luk				= GetIntData ("i_Luk", item );
		
		ItemDefine.InvenItem newItem	= ItemDefine.ItemCreator.CreateInvenItem (pData.iKind, pData.iType);
		newItem.BaseInfo.strUID		= s_ItemIdx;
		newItem.BaseInfo.TableIndex	= tableIndex;
		newItem.BaseInfo.OwnPlayer	= i_OwnPlayerIndex;
		
		if (FindKey ("i_Option", item)) {
			int i_Option	= GetIntData ("i_Option", item );
			if( 0 < i_Option ) {
				newItem.BaseInfo.Option.BuffOptionIndex = i_Option;
				newItem.BaseInfo.Option.DBInfo	= Singleton<TableManager>.Instance.GetItemOption (i_Option);
			}
		}
		
		ItemHelper.ParseIndex (newItem.BaseInfo, i_Index);
		newItem.BaseInfo.Level	= GetIntData ("i_Level", item);
		newItem.BaseInfo.Grade	= GetIntData ("i_Grade", item);
		
		ItemHelper.SetItem (chinfo, newItem.BaseInfo, i_Str, i_Dex, i_Dur, i_Luk);
		
		ItemDefine.Equip pNewEquip		= null;
			// Any positive status here is resumed as a Reinforce upgrade, whatever its value, and
			// a status of -1 is not treated as a new item.
			if (FindKey ("i_Status", item)) {
				int i_Status		= GetIntData ("i_Status", item);
				if( 0 < i_Status ) {
					float f_RemainTime	= 0f;
					long l_EndTime		= GetLongData ("l_CompleteTime", item);
					Helper.GetRemainTime (l_EndTime, out f_RemainTime);
					if (newItem.BaseInfo.bEquipable) {
						pNewEquip	= newItem.BaseInfo as ItemDefine.Equip;
						pNewEquip.ResumeUpgrade ( f_RemainTime, ItemDefine.e_UpgradeMode.Reinforce, ItemDefine.e_ItemLocationType.Inventory );
					}
				}
			}
		
		int i_Rare				= GetIntData ("i_Rare", item);
		DBDefine.RateInfo rateInfo	= Singleton<TableManager>.Instance.GetRateInfo (i_Rare);
		
		newItem.BaseInfo.GradeLimit	= rateInfo.iGradeLimit;
		
		charInven.AddItem (newItem);

		// The inventory tab switches only for equipable items with a status above 0, because
		// pNewEquip is assigned only in that branch.
		if( pNewEquip != null ) {
			UI.EquipInven.SetInvenTab (pNewEquip.EquipType);
		}
		
		return true;
	}
	
	#endregion
}

/// <summary>
/// Finishes the upgrade of item sendItemUID at once. When the server reports NotEnoughCash, the
/// shop's buy-fail dialog is shown with the diamond currency before returning false.
/// </summary>
public class Packet_ItemCompleteNow : BasePacket
{
	public string sendItemUID;

	#region implemented abstract methods

	public Packet_ItemCompleteNow ()
	{
		eProtocol		= e_ProtocolID.Item_CompleteNow;
		PacketName		= "itemcompleteknow";
		IsDelayPacket	= true;
	}

	protected override void GetSendData ()
	{
		base.GetSendData ();
		
		dicSendData.Add ("s_UUID", Singleton<MyAccount>.Instance.UserUID );
		dicSendData.Add ("s_itemIndx", sendItemUID);
		m_SendData			= FXJson.Write (dicSendData);
	}

	public override bool Receive ()
	{
		if (base.Receive () == false) {
			if( m_ErrorId == NetworkDefine.e_ServerErrorId.NotEnoughCash ) {
				UI.ShopResult.ShowBuyFail (ItemHelper.GetDBCurrency (ItemDefine.e_MoneyType.Diamond));
			}
			return false;
		}
		
		string s_ItemIdx		= GetStringData ("s_ItemIdx");
		int i_Cash				= GetIntData ("i_Cash");
		int i_Powder			= GetIntData ("i_Powder");
		int i_Grade				= GetIntData ("i_Grade");
		int i_Level				= GetIntData ("i_Level");

		// These differences are taken from the balances before SetCash and SetMoneyPowder replace
		// them. For example, cash 500 before and i_Cash 450 gives 50, which is passed to the
		// reinforce result.
		long after	= Singleton<MyAccount>.Instance.Cash - i_Cash;
		long remainPowder = Singleton<MyAccount>.Instance.Money_Powder - i_Powder;

		Singleton<MyAccount>.Instance.SetMoneyPowder (i_Powder);
		Singleton<MyAccount>.Instance.SetCash (i_Cash);
		
		ObjectDefine.BaseCharacterInfo charInfo	= Singleton<MyCharacter>.Instance.CurrentCharInfo;
		// The item is looked up first among the current character's equipment, then in the
		// inventory. An inventory item that is not equipable leaves equipItem null, so nothing is
		// completed and no result is shown.
		ItemDefine.Equip equipItem				= charInfo.GetEquipment (s_ItemIdx);
		ItemDefine.e_ItemLocationType location	= ItemDefine.e_ItemLocationType.Equip ;

		if (null == equipItem) {
			CharInventory charInven	= Singleton<MyInventory>.Instance.GetInventory ();
			ItemDefine.InvenItem item	= charInven.GetItem (s_ItemIdx);
			if (null != item) {
				if (item.BaseInfo.bEquipable) {
					equipItem	= item.BaseInfo as ItemDefine.Equip;
				}
				location	= ItemDefine.e_ItemLocationType.Inventory;
			}
		}
		
		if (equipItem != null) {
			equipItem.CompleteNow ();
		
			// The result window is shown only when it exists, using the upgrade mode currently set
			// on the reinforce UI.
			if (null != UI.ReinforceResult) {
				UI.ReinforceResult.Show (after, UI.Reinforce.UpgradeMode);
			}
		}
		
		return true;
	}

	#endregion
}
