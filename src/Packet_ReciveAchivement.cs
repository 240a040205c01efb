/*
 * Updates one achievement from the server's index, current count and maximum, then re-sorts the
 * list. With no GetSendData override, it sends m_SendData as it stands.
 */
using UnityEngine;

public class Packet_ReciveAchivement : BasePacket 
{
	public Packet_ReciveAchivement()
	{
		PacketName		= "reciveachivement";
		eProtocol		= NetworkDefine.e_ProtocolID.ReciveAchivements;
		IsDelayPacket	= false;
	}

	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
		
		
		int iIdx		= GetIntData("i_Index");
		int	iCurrentCnt = GetIntData("i_Current");
		int	iMaxValue = GetIntData("i_Max");
		
		Singleton<MyAchievementInfo>.Instance.UpdateActiveAchieve(iIdx, iCurrentCnt, iMaxValue);		
		Singleton<MyAchievementInfo>.Instance.SetSort();

		return true;
	}
}
