/*
 * Starts a PvP match against the stored target, sending the character index for the current slot.
 * Once the server accepts, it loads the PvP scene.
 */
using UnityEngine;

public class Packet_PvpStart : BasePacket 
{
    public Packet_PvpStart(){
        PacketName = "pvpstart";
        eProtocol = NetworkDefine.e_ProtocolID.Pvp_Start;
        IsDelayPacket = true;
    }
    protected override void GetSendData()
    {
    	base.GetSendData();
		// Without a target from an earlier search, the method returns before any field is added
		// and before m_SendData is written.
		if(Singleton<MyPvpInfo>.Instance.PvpTargetInfo == null)
			return;
		
		dicSendData.Add("s_UUID", 		Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("s_TUID", 		Singleton<MyPvpInfo>.Instance.PvpTargetInfo.UID);

		//	현재 사용중인 캐릭 인덱스를 보낸다.
		int currentCharSlot	= Singleton<MyPvpInfo>.Instance.CurrentCharSlot;

		dicSendData.Add("s_charIndx", Singleton<MyCharacter>.Instance.GetCharIndex(currentCharSlot));

		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
			return false;

		Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Pvp);
		return true;
    }
}
