/*
 * Sends the stored SNS token to look up an existing account, using the Facebook token when
 * TryConnectType matches Facebook and the Google token otherwise. If the reply holds a UUID, the
 * local account is replaced with it. If the UUID is empty, an OverrideAuth request is sent
 * instead.
 */
using UnityEngine;

public class Packet_FindAuth : BasePacket 
{		
	#region 초기화
	public Packet_FindAuth()
	{
		PacketName 		= "findauth";
		eProtocol		= NetworkDefine.e_ProtocolID.Account_Find;
		IsDelayPacket	= true;
	}
	#endregion
	
	#region Client -> Server
	// Client 패킷 전송
	protected override void GetSendData()
	{	
		base.GetSendData();

		string strToken = string.Empty;
		// facebook
		if(Singleton<GameManager>.Instance.TryConnectType ==
		   GameDefine.e_SnsType.Facebook.GetHashCode())
		{
			strToken = MyPlayerPrefs.LoadFacebookToken();
		}
		// google
		else
		{
			// Any connect type other than Facebook uses the Google token.
			strToken = MyPlayerPrefs.LoadGoogleToken();
		}
		dicSendData.Add("s_Token", strToken);
		
		m_SendData = FXJson.Write(dicSendData);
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
		
		// SNS계정이 존재하면 해당 계정으로 재설정한다
		// 존재하지 않으면 서버에 SNS계정을 저장한다
		
		string strFindUUID = GetStringData("s_UUID");
		
		if(strFindUUID != string.Empty)
		{
			// 접속시 계정 재설정
			Singleton<MyAccount>.Instance.AccountOverride(strFindUUID);
		}
		else
		{
			Singleton<NetworkManager>.Instance.Send_OverrideAuth();
		}

		return true;
	}	
	#endregion
}
