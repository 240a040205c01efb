using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Game server connection. Each packet is sent as an HTTP POST of its JSON to
/// http://{server}/{PacketName}; the reply JSON is read into the packet's dicRecvData and the
/// packet's Receive() runs on the main thread. Requests go out one at a time, in the order they
/// were sent, so replies are handled in that order too.
/// </summary>
public class NetworkManager : Singleton<NetworkManager>
{
	//-----------------------------------------
	// 접속 정보 
	//-----------------------------------------
	// Online mode: when false no request is sent and the callers run their offline path.
	public static bool	IsConnectServer		{ get; set; }
	// Selects the server: develop, test, else live.
	public static bool	IsDevelopBuild		{ get; set; }
	public static bool	IsTestBuild			{ get; set; }

	class SendInfo
	{
		public string		PacketName;
		public string		SendData;
		public BasePacket	Packet;
		public bool			IsDelay;
	}

	// Packets registered by BasePacket.GetSendData, waiting for their NetworkManager.Send.
	Dictionary<string, BasePacket>	m_dicSendPacket	= new Dictionary<string, BasePacket>();
	Queue<SendInfo>					m_queueSend		= new Queue<SendInfo>();
	bool							m_IsSending		= false;
	// Delay packets sent and not answered yet; Panel_Connect shows while this is above 0.
	int								m_iDelayCount	= 0;

	#region 초기화
	public override void Init()
	{
		base.Init();

		thisGameObject.name = "NetworkManager";
		DontDestroyOnLoad(thisGameObject);

		m_dicSendPacket.Clear();
		m_queueSend.Clear();
		m_IsSending		= false;
		m_iDelayCount	= 0;
	}

	public override void Release()
	{
		StopAllCoroutines();

		m_dicSendPacket.Clear();
		m_queueSend.Clear();
		m_IsSending		= false;
		m_iDelayCount	= 0;

		base.Release();
	}
	#endregion

	#region 송수신
	/// <summary>
	/// Called by BasePacket.GetSendData before the request is built: this packet receives the
	/// reply of the next Send with its PacketName.
	/// </summary>
	public void Receive(BasePacket Packet)
	{
		if (Packet == null)
			return;

		m_dicSendPacket[Packet.PacketName] = Packet;
	}

	public static void Send(string PacketName, string SendData)
	{
		NetworkManager	Net		= Singleton<NetworkManager>.Instance;

		BasePacket		Packet	= null;
		if (Net.m_dicSendPacket.TryGetValue(PacketName, out Packet))
			Net.m_dicSendPacket.Remove(PacketName);

		if (IsConnectServer == false)
		{
			Debug.LogWarningFormat("### Not Connect Server : {0} ###", PacketName);
			return;
		}

		SendInfo	Info	= new SendInfo();
		Info.PacketName		= PacketName;
		Info.SendData		= SendData;
		Info.Packet			= Packet;
		Info.IsDelay		= (Packet != null && Packet.IsDelayPacket);

		if (Info.IsDelay)
		{
			++Net.m_iDelayCount;
			Singleton<UIManager>.Instance.SetIsConnect(true);
		}

		Net.m_queueSend.Enqueue(Info);

		if (Net.m_IsSending == false)
		{
			Net.m_IsSending = true;
			Net.StartCoroutine(Net.Coroutine_SendProcess());
		}
	}

	static string GetServerPath()
	{
		if (IsDevelopBuild)
			return NetworkDefine.HttpPath.Deveolp_Path;

		if (IsTestBuild)
			return NetworkDefine.HttpPath.Build_Test_Path;

		return NetworkDefine.HttpPath.Build_Path;
	}

	IEnumerator Coroutine_SendProcess()
	{
		while (m_queueSend.Count > 0)
		{
			SendInfo	Info	= m_queueSend.Dequeue();

			string		strUrl	= string.Format("http://{0}/{1}", GetServerPath(), Info.PacketName);
			// A packet that wrote no data (Packet_PvpStart without a target) posts an empty object.
			string		strBody	= string.IsNullOrEmpty(Info.SendData) ? "{}" : Info.SendData;

			Dictionary<string, string>	dicHeader	= new Dictionary<string, string>();
			dicHeader.Add("Content-Type", "application/json");

			Debug.LogFormat("[Send] {0} {1}", Info.PacketName, strBody);

			WWW		www		= new WWW(strUrl, Encoding.UTF8.GetBytes(strBody), dicHeader);

			yield return www;

			Dictionary<string, object>	dicRecv	= null;

			if (string.IsNullOrEmpty(www.error))
			{
				Debug.LogFormat("[Recv] {0} {1}", Info.PacketName, www.text);

				try
				{
					dicRecv = FXJson.Read(www.text);
				}
				catch (Exception e)
				{
					Debug.LogErrorFormat("### Packet Read Fail : {0} {1} ###", Info.PacketName, e.Message);
				}
			}
			else
			{
				Debug.LogErrorFormat("### Network Error : {0} {1} ###", Info.PacketName, www.error);
			}

			// A failed request leaves dicRecvData null, so Receive shows the packet's error.
			if (Info.Packet != null)
			{
				Info.Packet.dicRecvData = dicRecv;

				try
				{
					Info.Packet.Receive();
				}
				catch (Exception e)
				{
					Debug.LogErrorFormat("### Packet Receive Fail : {0} {1} ###", Info.PacketName, e);
				}
			}

			ReceivePush(dicRecv);

			if (Info.IsDelay)
			{
				--m_iDelayCount;

				if (m_iDelayCount <= 0)
				{
					m_iDelayCount = 0;
					Singleton<UIManager>.Instance.SetIsConnect(false);
				}
			}
		}

		m_IsSending = false;
	}

	/// <summary>
	/// HTTP has no push: the server queues push packets for the account and adds them to its next reply
	/// under list_Push, each entry {s_Name: push packet name, i_Result, ...the packet's keys}. Each is
	/// received, after the reply's own packet, by a new packet of that name.
	/// </summary>
	void ReceivePush(Dictionary<string, object> dicRecv)
	{
		object Value = null;
		if (dicRecv == null || dicRecv.TryGetValue("list_Push", out Value) == false)
			return;

		object[] listPush = Value as object[];
		for (int i = 0; listPush != null && i < listPush.Length; ++i)
		{
			Dictionary<string, object> Push = listPush[i] as Dictionary<string, object>;
			object Name = null;
			if (Push == null || Push.TryGetValue("s_Name", out Name) == false)
				continue;

			BasePacket Packet = null;
			switch (Name as string)
			{
			case "autosell":			Packet = new Packet_AutoSell();				break;
			case "reciveachivement":	Packet = new Packet_ReciveAchivement();		break;
			case "noticebroadcasting":	Packet = new BroadCastPacket();				break;
			}
			if (Packet == null)
				continue;

			Debug.LogFormat("[Push] {0}", Packet.PacketName);
			Packet.dicRecvData = Push;
			try
			{
				Packet.Receive();
			}
			catch (Exception e)
			{
				Debug.LogErrorFormat("### Packet Receive Fail : {0} {1} ###", Packet.PacketName, e);
			}
		}
	}
	#endregion

	#region 계정
	public void Send_Login()
	{
		Packet_Auth Packet = new Packet_Auth();
		Packet.Send();
	}

	public void Send_LoginFB()
	{
		Packet_AuthFB Packet = new Packet_AuthFB();
		Packet.Send();
	}

	public void Send_LoginGoogle()
	{
		Packet_AuthGoogle Packet = new Packet_AuthGoogle();
		Packet.Send();
	}

	public void Send_FindAuth()
	{
		Packet_FindAuth Packet = new Packet_FindAuth();
		Packet.Send();
	}

	public void Send_OverrideAuth()
	{
		Packet_OverrideAuth Packet = new Packet_OverrideAuth();
		Packet.Send();
	}

	public void Send_NickName(string NickName)
	{
		Packet_NickName Packet = new Packet_NickName();
		Packet.NickName = NickName;
		Packet.Send();
	}

	public void Send_UseCoupon(string CouponCode)
	{
		Packet_UseCoupon Packet = new Packet_UseCoupon();
		Packet.CouponCode = CouponCode;
		Packet.Send();
	}

	public void Send_GetIsDailyReward()
	{
		Packet_ListDailyReward Packet = new Packet_ListDailyReward();
		Packet.Send();
	}

	public void Send_GetDailyReward()
	{
		Packet_GetDailyReward Packet = new Packet_GetDailyReward();
		Packet.Send();
	}

	public void Send_BasicDaily()
	{
		Packet_BasicDaily Packet = new Packet_BasicDaily();
		Packet.Send();
	}

	public void Send_AdvanceDaily()
	{
		Packet_AdvanceDaily Packet = new Packet_AdvanceDaily();
		Packet.Send();
	}

	public void Send_IAP(string Recipt)
	{
		BasePacket Packet = null;

		if (GameManager.IsOneStore)
			Packet = new Packet_IAPOneStore(Recipt);
		else
			Packet = new Packet_IAPCheck(Recipt);

		Packet.Send();
	}

	public void Send_AchievemnetGetList()
	{
		Packet_GetAchievementList Packet = new Packet_GetAchievementList();
		Packet.Send();
	}

	public void Send_AdsView()
	{
		Packet_AdsView Packet = new Packet_AdsView();
		Packet.Send();
	}

	public void Send_AdsDiaView()
	{
		Packet_AdsViewDia Packet = new Packet_AdsViewDia();
		Packet.Send();
	}

	public void Send_BuffStatus()
	{
		Packet_BuffList Packet = new Packet_BuffList();
		Packet.Send();
	}
	#endregion

	#region 캐릭터
	public void Send_GetCharacterInfo(int CharacterSlot)
	{
		Packet_CharacterInfo Packet = new Packet_CharacterInfo();
		Packet.CharacterSlot = CharacterSlot;
		Packet.Send();
	}

	public void Send_CharChange()
	{
		Packet_CharacterChange Packet = new Packet_CharacterChange();
		Packet.Send();
	}

	public void Send_PassiveList(string CharUID)
	{
		Packet_InquiryPassive Packet = new Packet_InquiryPassive();
		Packet.CharIdx = CharUID;
		Packet.Send();
	}

	public void Send_PassiveLevelUp(string CharUID, int Kind)
	{
		Packet_LevelUpPassive Packet = new Packet_LevelUpPassive();
		Packet.CharIdx	= CharUID;
		Packet.iKind	= Kind;
		Packet.Send();
	}
	#endregion

	#region 배틀
	public void Send_AddCharExp()
	{
		Packet_GainExp Packet = new Packet_GainExp();
		Packet.Send();
	}

	public void Send_SlotLevelUp(int Slot, bool IsMax)
	{
		Packet_SlotLevelUp Packet = new Packet_SlotLevelUp(IsMax);
		Packet.SlotNum = Slot;
		Packet.Send();
	}

	public void Send_Rebirth(int MoveStage, bool IsStrength, bool IsAds)
	{
		Packet_Rebirth Packet = new Packet_Rebirth();
		Packet.MoveStageNum	= MoveStage;
		Packet.IsStrength	= IsStrength;
		Packet.IsAds		= IsAds;
		Packet.Send();
	}

	public void Send_StageFail()
	{
		Packet_StageFail Packet = new Packet_StageFail();
		Packet.Send();
	}

	public void Send_StageContinue()
	{
		Packet_StageContinue Packet = new Packet_StageContinue();
		Packet.Send();
	}

	public void Send_HardCoreStart(string CharUID)
	{
		Packet_HardCore_StartMode Packet = new Packet_HardCore_StartMode();
		Packet.SelectCharUID = CharUID;
		Packet.Send();
	}

	public void Send_HardCoreStageClear()
	{
		Packet_HardCore_StageClear Packet = new Packet_HardCore_StageClear();
		Packet.Send();
	}

	public void Send_HardCoreEnd()
	{
		Packet_HardCore_EndMode Packet = new Packet_HardCore_EndMode();
		Packet.Send();
	}
	#endregion

	#region Pvp
	/// <summary>
	/// EnterType is e_EnterPvp: the reply opens the ranking (Rank) or the pvp window (Normal).
	/// </summary>
	public void Send_PvpOpen(int EnterType)
	{
		Packet_PvpOpen.UIType = EnterType;

		Packet_PvpOpen Packet = new Packet_PvpOpen();
		Packet.Send();
	}

	public void Send_PvpReadyStatus()
	{
		Packet_PvpReadyStatus Packet = new Packet_PvpReadyStatus();
		Packet.Send();
	}

	public void Send_PvpComboSlotLvUp(int Slot, bool IsMax)
	{
		Packet_PvpSlotLvUp Packet = new Packet_PvpSlotLvUp();
		Packet.Slot		= Slot;
		Packet.IsMax	= IsMax;
		Packet.Send();
	}

	public void Send_PvpSearch()
	{
		Packet_PvpSearch Packet = new Packet_PvpSearch();
		Packet.Send();
	}

	public void Send_PvpStart()
	{
		Packet_PvpStart Packet = new Packet_PvpStart();
		Packet.Send();
	}

	public void Send_PvpEnd(bool IsWin)
	{
		Packet_PvpEnd Packet = new Packet_PvpEnd();
		Packet.IsWin = IsWin;
		Packet.Send();
	}

	public void Send_PvpRank(int RankType)
	{
		Packet_PvpRank Packet = new Packet_PvpRank();
		Packet.FindRankType = RankType;
		Packet.Send();
	}

	/// <summary>
	/// IsHaveHistory tells the server that history is already kept locally (option 1).
	/// </summary>
	public void Send_PvpHistory(bool IsHaveHistory)
	{
		Packet_PvpHistory Packet = new Packet_PvpHistory();
		Packet.Option = IsHaveHistory ? 1 : 0;
		Packet.Send();
	}

	public void Send_PvpSeasonReward()
	{
		Packet_PvpSeasonReward Packet = new Packet_PvpSeasonReward();
		Packet.Send();
	}
	#endregion

	#region 콤보
	/// <summary>
	/// The combo tree screen handles the reply only while IsSendComboList is set, with SendOption
	/// 0 for the tree and 1 for the special combos.
	/// </summary>
	public void Send_ComboTree(string CharUID, int Option)
	{
		if (UI.ComboTree != null)
		{
			UI.ComboTree.IsSendComboList	= true;
			UI.ComboTree.SendOption			= Option;
		}

		Packet_ComboTree Packet = new Packet_ComboTree();
		Packet.CharIdx	= CharUID;
		Packet.m_iOption	= Option;
		Packet.Send();
	}

	public void Send_UnlockCombo(int ixComboTree)
	{
		Packet_UnlockCombo Packet = new Packet_UnlockCombo();
		Packet.m_ixCombo = ixComboTree;
		Packet.Send();
	}

	public void Send_UnlockComboNow(int ixComboTree)
	{
		Packet_UnlockComboNow Packet = new Packet_UnlockComboNow();
		Packet.m_ixComboTree = ixComboTree;
		Packet.Send();
	}

	public void Send_EnquipCombo(int ixComboBox, int ixSlot)
	{
		Packet_EquipCombo Packet = new Packet_EquipCombo();
		Packet.m_ixCombo	= ixComboBox;
		Packet.m_ixSlot		= ixSlot;
		Packet.Send();
	}

	/// <summary>
	/// ComboID 0 takes the special combo off the slot.
	/// </summary>
	public void Send_EnquipExCombo(string CharUID, int ComboID, int ixSlot)
	{
		Packet_EquipExCombo Packet = new Packet_EquipExCombo();
		Packet.m_CharIdx	= CharUID;
		Packet.m_ixCombo	= ComboID;
		Packet.m_ixSlot		= ixSlot;
		Packet.Send();
	}
	#endregion

	#region 아이템
	public void Send_ItemList(string CharUID)
	{
		Packet_CheckItem Packet = new Packet_CheckItem();
		Packet.m_CharID = CharUID;
		Packet.Send();
	}

	public void Send_CheckCompleteItem(string CharUID)
	{
		Packet_CompleteItem Packet = new Packet_CompleteItem();
		Packet.m_CharIndex = CharUID;
		Packet.Send();
	}

	/// <summary>
	/// The reply opens the reinforce window for this row, kept in MyInventory.ReqInvenItem.
	/// </summary>
	public void Send_DetailItem(Character_InvenItem InvenItem)
	{
		Singleton<MyInventory>.Instance.ReqInvenItem = InvenItem;

		Packet_DetailItem Packet = new Packet_DetailItem();
		Packet.m_strItemIndex = InvenItem.EquipItem.strUID;
		Packet.Send();
	}

	/// <summary>
	/// The reply equips MyInventory.ReqInvenItem on the wearer.
	/// </summary>
	public void Send_EquipItem(string CharUID, Character_InvenItem InvenItem)
	{
		Singleton<MyInventory>.Instance.ReqInvenItem = InvenItem;

		Packet_EquipmentItem Packet = new Packet_EquipmentItem();
		Packet.m_CharIndx		= CharUID;
		Packet.m_SlotPosition	= (int)InvenItem.EquipItem.EquipType;
		Packet.m_strItemIndx	= InvenItem.EquipItem.strUID;
		Packet.Send();
	}

	/// <summary>
	/// Same request from the item info window, which has no inventory row: the row showing this
	/// item is looked up so the reply can equip it.
	/// </summary>
	public void Send_EquipItem(string CharUID, int SlotPosition, string ItemUID)
	{
		Character_InvenItem InvenItem = FindInvenItem(ItemUID);
		if (InvenItem != null)
			Singleton<MyInventory>.Instance.ReqInvenItem = InvenItem;

		Packet_EquipmentItem Packet = new Packet_EquipmentItem();
		Packet.m_CharIndx		= CharUID;
		Packet.m_SlotPosition	= SlotPosition;
		Packet.m_strItemIndx	= ItemUID;
		Packet.Send();
	}

	Character_InvenItem FindInvenItem(string ItemUID)
	{
		UnityEngine.Object[] arrItem = FindObjectsOfType(typeof(Character_InvenItem));
		if (arrItem == null)
			return null;

		for (int i = 0; i < arrItem.Length; ++i)
		{
			Character_InvenItem InvenItem = arrItem[i] as Character_InvenItem;
			if (InvenItem != null && InvenItem.EquipItem != null && InvenItem.EquipItem.strUID == ItemUID)
				return InvenItem;
		}

		return null;
	}

	public void Send_LockItems()
	{
		Packet_UnlockItems Packet = new Packet_UnlockItems();
		Packet.Send();
	}

	public void Send_ReinforceEquip(string ItemUID)
	{
		Packet_ReinforceEquip Packet = new Packet_ReinforceEquip();
		Packet.sendItemUID = ItemUID;
		Packet.Send();
	}

	public void Send_UpgradeEquip(string ItemUID)
	{
		Packet_UpgradeEquip Packet = new Packet_UpgradeEquip();
		Packet.sendItemUID = ItemUID;
		Packet.Send();
	}

	public void Send_ItemCompleteNow(string ItemUID)
	{
		Packet_ItemCompleteNow Packet = new Packet_ItemCompleteNow();
		Packet.sendItemUID = ItemUID;
		Packet.Send();
	}

	public void Send_SellItem(string ItemUID)
	{
		Packet_SellItem Packet = new Packet_SellItem();
		Packet.ItemUID = ItemUID;
		Packet.Send();
	}

	public void Send_BuyItem(int ShopIndex, int Count)
	{
		Packet_BuyItem Packet = new Packet_BuyItem();
		Packet.m_iBuyIndex	= ShopIndex;
		Packet.m_Count		= Count;
		Packet.Send();
	}

	/// <summary>
	/// Grade 0 turns auto-sell off on the server.
	/// </summary>
	public void Send_ItemSetAutoSell(int SellGrade)
	{
		Packet_SetAutoSellItem Packet = new Packet_SetAutoSellItem(SellGrade);
		Packet.Send();
	}
	#endregion
}
