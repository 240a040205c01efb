/*
 * Reports a character's remaining HP to the server as a packet without the delay flag; SendPacket
 * builds the payload and sends it at once, and the reply is only checked by the base class.
 */
using UnityEngine;

public class Packet_CharRemainHp : BasePacket 
{
	public string CharUID;
	public long RemainHp;

	#region 초기화
	public Packet_CharRemainHp()
	{		
		PacketName 			= "sethp";			// 패킷 이름 설정
		eProtocol			= NetworkDefine.e_ProtocolID.Character_RemainHp;
		IsDelayPacket		= false;
	}
	#endregion	

	#region Client -> Server
	// Client 패킷 전송
	protected override void GetSendData()
	{	
		base.GetSendData();
		dicSendData.Add("s_CharIdx", CharUID);
		dicSendData.Add("i_HP", RemainHp);
		m_SendData	= FXJson.Write(dicSendData);
	}
	
	// 1회용 전송
	public void SendPacket()
	{
		// GetSendData must run first, because it fills m_SendData, which the send reads.
		GetSendData();
		NetworkManager.Send(PacketName, m_SendData);
	}
	#endregion	

	#region Server -> Client
	// Server 패킷 해석
	public override bool Receive()
	{
		if(base.Receive() == false)
		{
			return false;
		}

		return true;
	}
	#endregion
}
