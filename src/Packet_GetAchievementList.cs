/*
 * Fetches the user's achievement list and adds each entry to MyAchievementInfo. The list is sorted
 * once after the loop, and then the first character info request starts, so achievements load
 * before characters.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_GetAchievementList : BasePacket 
{
	#region 초기화
	public Packet_GetAchievementList()
	{		
		eProtocol			= NetworkDefine.e_ProtocolID.Achievement_GetList;		
		PacketName 			= "inquiryachivements";		// 패킷 이름 설정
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

		object[] listAchieve = GetListData("list_Achivements");

		// An empty list still reaches the sort and the character request below.
		for(int i = 0; i < listAchieve.Length; ++i)
		{
			Dictionary<string, object> Achieve = listAchieve[i] as Dictionary<string, object>;

			int iIndex 		= GetIntData("i_Index", Achieve);
			int iCurrent 	= GetIntData("i_Current", Achieve);
			int iMax 		= GetIntData("i_Max", Achieve);
			int iStatus 	= GetIntData("i_Status", Achieve);

			// 서버에서 전송받은 업적 정보를 추가한다
			Singleton<MyAchievementInfo>.Instance.AddActiveAchieve(iIndex, iCurrent, iMax, iStatus);
		}

		// 서버에서 받은 업적 정보를 정렬한다
		Singleton<MyAchievementInfo>.Instance.SetSort();
		// 첫 캐릭터 정보 요청
		Singleton<MyCharacter>.Instance.RequestCharInfo();

		return true;
	}	
	#endregion	
}
