using UnityEngine;
using System.Collections.Generic;
using SimpleJson;

/// <summary>
/// Sends every item queued in the inventory sell list together with ItemUID in one request.
/// </summary>
public class Packet_SellItem : BasePacket
{
	public string	ItemUID;
	private List<object> listSell;

	public Packet_SellItem(){
		this.eProtocol		= NetworkDefine.e_ProtocolID.Item_Sell;
		this.PacketName		= "sellitem";
		this.IsDelayPacket	= true;
		this.ItemUID		= string.Empty;
	}
	~Packet_SellItem()
	{
		if (listSell != null)
		{
			listSell.Clear();
			listSell = null;
		}
	}
	protected override void GetSendData()
	{
		base.GetSendData();
		// This is a copy of the list from MyInventory, so ItemUID is appended to the copy only.
		listSell = new List<object>(Singleton<MyInventory>.Instance.SellList);

		listSell.Add(ItemUID);
		
		dicSendData.Add(	"s_UUID", 		Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add(	"s_charIndx", 	Singleton<MyCharacter>.Instance.GetCurrentCharIndex());
		dicSendData.Add(	"list_indexs", 	listSell);
		
		m_SendData = FXJson.Write(dicSendData);
	}

	public override bool Receive ()
	{
		if (false == base.Receive())
			return false;

		// The sent items are removed and the screen refreshed once the server has replied.
		Singleton<MyInventory>.Instance.RemoveFromSellList(listSell);
		Singleton<MyInventory>.Instance.SellList.Add(ItemUID);
		Singleton<MyInventory>.Instance.ClearSellListInven();
		UI.EquipInven.RefreshInven();
		
		long goldMine	= GetLongData("i_Gold");
		// goldGet must be computed before SetGold, because afterwards Money_Gold already holds the
		// new total.
		long goldGet	= goldMine - Singleton<MyAccount>.Instance.Money_Gold;

		Singleton<MyAccount>.Instance.SetGold(goldMine);

		if(UI.CompleteNowDlg != null){
			UI.CompleteNowDlg.OnReceiveSellItem();
		}	

		return true;
	}
}
