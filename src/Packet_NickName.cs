/*
 * Sends the chosen nickname with the user UID. On success it stores the returned nickname,
 * switches to the character scene and shows a success dialog that contains the name. The panel's
 * IsSend flag is cleared before base.Receive, so it resets even when the reply fails.
 */
using UnityEngine;

public class Packet_NickName : BasePacket
{
	public string NickName { get; set; }

	#region 초기화
	public Packet_NickName()
	{
		eProtocol			= NetworkDefine.e_ProtocolID.Account_NickName;
		PacketName			= "nickname";
		IsDelayPacket		= true;
	}
	#endregion

	#region Client -> Server
	// Client 패킷 전송
	// 닉네임을 서버에 전송한다
	protected override void GetSendData()
	{
		base.GetSendData();
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("s_NickName", NickName);
		m_SendData = FXJson.Write(dicSendData);
	}
	#endregion

	#region Server -> Client
	// Server 패킷 해석
	public override bool Receive()
	{
		// Server로부터 null 메시지가 올 경우가 있기 때문에
		if(UI.Panel_NickName != null)
			UI.Panel_NickName.IsSend = false;

		if(base.Receive() == false) return false;

		string strSnsUUID = GetStringData("s_UUID");
		// A mismatched UID is only logged, and the nickname is still applied.
		if(Singleton<MyAccount>.Instance.UserUID != strSnsUUID)
			Debug.LogError("클라이언트 UID와 맞지 않음");

		string strNickName = GetStringData("s_NickName");
		Singleton<MyAccount>.Instance.SetNickName(strNickName);

		// UIManager에서 CameraChange()가 끝나면 PVP서버 연결을 요청한다
		// UIManager.ChangeCharacterScene() -> OnEvent_MakeNickName();
		Singleton<UIManager>.Instance.ChangeCharacterScene();

		string strMessage = Helper.GetUIString("Nick_Succeeded");
		// The UI string is used as a format, with the nickname filled in.
		string strExtract = Helper.GetAppendString(strMessage, strNickName);
		UI.Panel_Dialog.SetInfo(string.Empty, strExtract, true);

		return true;
	}
	#endregion
}
