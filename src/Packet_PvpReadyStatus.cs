/*
 * Fetches the account's PvP combo slot settings and stores each slot's probability and upgrade
 * value in MyAccount. It then chains an achievement list request through NetworkManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_PvpReadyStatus : BasePacket 
{
    
	
    public Packet_PvpReadyStatus(){
        PacketName = "inquirypvpcombo";
        eProtocol = NetworkDefine.e_ProtocolID.Pvp_ReadyStatus;
        IsDelayPacket = true;
    }
    protected override void GetSendData()
    {
    	base.GetSendData();
		
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);

		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
        {
            return false;
        }

		// These keys are inside the list_ComboBox sub-dictionary, whereas the PvP end reply reads
		// the same key names at the top level of the response.
		Dictionary<string, object> dictData = GetSubDictory("list_ComboBox");
		
		for(int i=0; i<(int)GameDefine.e_ComboBoxSlotType.End; i++)
		{
			string Pro 		= Helper.GetAppendString("f_probability{0}",	i.ToString());
			string upgr 	= Helper.GetAppendString("i_upgrade{0}",		i.ToString());
			
			Singleton<MyAccount>.Instance.SetPvpComboSlotInfo((GameDefine.e_ComboBoxSlotType)i, GetFloatData(Pro, dictData), GetIntData(upgr, dictData));
		}

		Singleton<NetworkManager>.Instance.Send_AchievemnetGetList();

		return true;
    }
}
