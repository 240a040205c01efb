/*
 * Requests a stage continue for the account. On success, it replaces the local cash with the
 * server's remaining total.
 */
using UnityEngine;



public class Packet_StageContinue : BasePacket
{
	public Packet_StageContinue()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_StageContinue;
		PacketName		= "stagecontinue";
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		
		// Groups stages in fives; CurLevel 7 gives (6/5)+1 = 2, which is logged as 2Continue.
		int	iCurSty = (Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel - 1) / 5 + 1;

		
		GoogleAnalyticsController.Instance.EventLog("Stage", "Stage",
			iCurSty + "Continue");		

		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
		
		Singleton<MyAccount>.Instance.SetCash(GetIntData("i_Cash"),2);

		return true;
	}
}
