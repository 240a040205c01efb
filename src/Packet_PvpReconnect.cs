/*
 * Sends the player's UID and a version value to re-register. The reply needs no handling beyond
 * the base check.
 */
using UnityEngine;

public class Packet_PvpReconnect : BasePacket 
{
    
    public Packet_PvpReconnect(){
        PacketName = "regiester";
        eProtocol = NetworkDefine.e_ProtocolID.Pvp_Reconnect;
        IsDelayPacket = false;
    }
    protected override void GetSendData()
    {
    	base.GetSendData();
		
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);

		//	에셋 업데이트 사용시
		if(GameManager.IsAssetBundle)
		{
			// The asset-bundle APK version is sent only when asset bundles are in use. Otherwise
			// the integer 0 is sent in its place.
			dicSendData.Add("s_Ver", AssetBundleManager.ApkVer);
		}
		else
		{
			dicSendData.Add("s_Ver", 0);
		}
		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
        {
            return false;
        }

		return true;
    }
}
