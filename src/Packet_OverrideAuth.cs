/*
 * Sends the stored SNS token together with the current UUID and the connect type, so that the
 * server stores the SNS account for this user. Packet_FindAuth sends this packet when no account
 * is found. On success the option window's SNS button is refreshed.
 */
using UnityEngine;

public class Packet_OverrideAuth : BasePacket 
{
	#region 초기화
	public Packet_OverrideAuth()
	{	
		PacketName		= "overrideauth";
		eProtocol		= NetworkDefine.e_ProtocolID.Account_Override;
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
			strToken = MyPlayerPrefs.LoadGoogleToken();
		}
		dicSendData.Add("s_Token", strToken);
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		// i_Type sends TryConnectType itself. The token choice above compares it with the enum's
		// GetHashCode, which for an int-based enum returns its value, so both checks agree.
		dicSendData.Add("i_Type", Singleton<GameManager>.Instance.TryConnectType);
		m_SendData = FXJson.Write(dicSendData);

		// The analytics event is logged while the payload is built, before any reply arrives. A
		// type other than Facebook or Google logs nothing.
		if(Singleton<GameManager>.Instance.TryConnectType == (int)GameDefine.e_SnsType.Facebook)
			GoogleAnalyticsController.Instance.EventLog("Login", "LinkSNS", "FaceBook", 1);
		else if(Singleton<GameManager>.Instance.TryConnectType == (int)GameDefine.e_SnsType.Google)
			GoogleAnalyticsController.Instance.EventLog("Login", "LinkSNS", "Google", 1);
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
		
		// 옵션창에서 SNS버튼을 갱신해준다
		if(UI.Option != null)
			UI.Option.ChangeSns();

		return true;
	}	
	#endregion	
}
