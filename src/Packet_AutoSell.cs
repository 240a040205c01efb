/*
 * Sends the autosell request with m_SendData as it stands, since there is no GetSendData override.
 * On success, it adds the returned i_AddGold to the account gold.
 */
using UnityEngine;

public class Packet_AutoSell : BasePacket
{
	public Packet_AutoSell()
	{
		PacketName		= "autosell";
		eProtocol		= NetworkDefine.e_ProtocolID.AutoSell;
		IsDelayPacket	= false;
	}

	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
		
		Singleton<MyAccount>.Instance.AddGold(GetLongData("i_AddGold"), 2);
		


		return true;
	}
}
