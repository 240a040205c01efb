/*
 * Asks the server whether today's attendance reward can be claimed. The daily reward popup opens
 * only when b_Daily is true and the battle popup exists; otherwise nothing changes.
 */
using UnityEngine;

public class Packet_ListDailyReward : BasePacket 
{
	#region 초기화
	public Packet_ListDailyReward()
	{		
		PacketName 			= "inquirydaily";			// 패킷 이름 설정
		eProtocol			= NetworkDefine.e_ProtocolID.Account_ListDailyReward;
		IsDelayPacket		= true;
	}
	#endregion	
	
	#region Client -> Server
	// Client 패킷 전송
	protected override void GetSendData()
	{	
		base.GetSendData();
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		m_SendData	= FXJson.Write(dicSendData);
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

		bool bIsDaily = GetBoolData("b_Daily");
		
		if(bIsDaily == true && UI.BattlePopup != null)
		{
			UI.BattlePopup.SetActiveDailyReward();
		}

		return true;
	}	
	#endregion	
}
