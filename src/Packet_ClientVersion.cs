/*
 * Builds the version-check request from the base send fields alone, and accepts any reply that the
 * base Receive accepts without reading anything more from it.
 */
using UnityEngine;
using System;

public class Packet_ClientVersion  : BasePacket 
{
    
    public Packet_ClientVersion() {
        PacketName		= "checkver";
		eProtocol		= NetworkDefine.e_ProtocolID.Version;
        IsDelayPacket	= true;
    }
    protected override void GetSendData()
    {
    	base.GetSendData();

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
