/*
 * Sends the lock state of the item shown in the item window. Once the server accepts, it applies
 * that state through the window and logs the packet name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_UnlockItems : BasePacket {
	public Packet_UnlockItems() {
		eProtocol			= NetworkDefine.e_ProtocolID.Item_LockUnlock;
		this.PacketName		=	"lockitems";
		this.IsDelayPacket	= true;
	}
	protected override void GetSendData()
	{	
		base.GetSendData();

		List<object> listItems	= new List<object>();

		ItemLockInfo Info		= UI.ItemWindow.ItemInfo.ItemLockInfo;

		Dictionary<string, object>  EquipInfo = new Dictionary<string,object>();
		EquipInfo.Add("s_UID" , Info.sUID);
		// The list always holds this single entry, and Lock is converted with Convert.ToInt32
		// before sending.
		EquipInfo.Add("i_Lock", System.Convert.ToInt32(Info.Lock));

		listItems.Add(EquipInfo);
		
		dicSendData.Add("s_charIndx",	Singleton<MyCharacter>.Instance.GetCurrentCharIndex());
		dicSendData.Add("list_Items",	listItems);

		m_SendData = FXJson.Write(dicSendData);
	}

	public override bool Receive ()
	{
		if(!base.Receive())
			return false;

		UI.ItemWindow.ItemInfo.ApplyLockData();

		Helper.Log("{0} Received.", this.PacketName);

		return true;
	}
}
