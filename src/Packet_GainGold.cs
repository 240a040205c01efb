/*
 * Requests the monster gold reward for the account. On success, it overwrites the local gold with
 * the server's i_gold total.
 */
using UnityEngine;



public class Packet_GainGold : BasePacket
{
	public Packet_GainGold()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_GetMoney;		
		PacketName		= "getmobgold";		
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		
		if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle
			&& Singleton<BattleScene>.Instance.thisBattleMap != null)
		{

		}
			
		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
		

		// The server total replaces the local value rather than being added to it.
		Singleton<MyAccount>.Instance.SetGold(GetLongData("i_gold"), 2);


		
		return true;
	}
}
