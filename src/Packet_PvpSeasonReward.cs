/*
 * Claims the PvP season reward for the current character. For each reward entry in the reply it
 * plays a menu effect that matches the item kind, using the weapon, armor or accessory drop
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_PvpSeasonReward : BasePacket 
{
    public Packet_PvpSeasonReward(){
        PacketName = "rewardseason";
        eProtocol = NetworkDefine.e_ProtocolID.Pvp_SeasonReward;
        IsDelayPacket = true;
    }
    protected override void GetSendData()
    {
    	base.GetSendData();
		
		dicSendData.Add("s_UUID",			Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("s_CharIdx",		Singleton<MyCharacter>.Instance.GetCurrentCharIndex());

		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
			return false;

		object[] listInfo		= GetListData("list_Reward");

		// An empty reward list skips the loop, and the method still returns true.
		if(listInfo.Length > 0){
			for (int i = 0; i < listInfo.Length; i++)
			{
				Dictionary<string, object> dictData = listInfo[i] as Dictionary<string, object>;

				int type		= GetIntData("i_Type"	, dictData);
				int EA			= GetIntData("i_EA"		, dictData);

				//	합성 연출 Type은 10=무기, 20=방어구, 30=악세C/O
				switch(type)
				{
					case (int)ItemDefine.e_ItemKind.Weapon:
						// Each effect is added only while UI.Menu exists, so rewards received
						// while no menu exists produce no effect.
						if(UI.Menu != null)
							UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Weapon);
						break;
					case (int)ItemDefine.e_ItemKind.Armor:
						if(UI.Menu != null)
							UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Armor);
						break;
					case (int)ItemDefine.e_ItemKind.Accessory:
						if(UI.Menu != null)
							UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Acc);
						break;
					// Any type other than weapon, armor or accessory shows the armor effect.
					default:
						if(UI.Menu != null)
							UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Armor);
						break;
				}
			}
		}

		return true;
    }
}
