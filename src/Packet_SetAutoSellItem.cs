/*
 * Sends the auto-sell grade given to the constructor, along with the account UID and the current
 * character index. The reply needs nothing beyond the base check.
 */
using UnityEngine;
using SimpleJson;

public class Packet_SetAutoSellItem : BasePacket
{
	private int  sellgrade;
	public Packet_SetAutoSellItem(int i) {
		this.PacketName		= "setautosell";
		this.sellgrade		= i;
		this.eProtocol		= NetworkDefine.e_ProtocolID.Item_SetAutoSell;
		this.IsDelayPacket	= false;

	}
	protected override void GetSendData()
	{
		base.GetSendData();

		dicSendData.Add(	"s_UUID", 			Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add(	"s_CharIdx", 		Singleton<MyCharacter>.Instance.GetCurrentCharIndex());
		dicSendData.Add(	"i_SellGrade", 		sellgrade);

		m_SendData = FXJson.Write(dicSendData);
	}

	public override bool Receive ()
	{
		if (false == base.Receive())
			return false;
		

		return true;
	}
}
