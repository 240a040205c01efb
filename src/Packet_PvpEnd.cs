/*
 * Reports a finished PvP match and applies the server's result. GetSendData sends the win flag and
 * the target's last HP percent, both taken from MyPvpInfo.PvpTargetInfo, so an earlier search must
 * have set a target. Receive builds a PvpResult and refreshes every combo slot from top-level
 * response keys. It then adds the gold and powder rewards to the account, stops the PvP timer and
 * opens the result popup.
 */
using UnityEngine;

public class Packet_PvpEnd : BasePacket 
{

    public bool IsWin;
    public Packet_PvpEnd(){
        PacketName = "pvpend";
        eProtocol = NetworkDefine.e_ProtocolID.Pvp_End;
        IsDelayPacket = true;
    }
    protected override void GetSendData()
    {
	
    	base.GetSendData();

		dicSendData.Add("s_UUID", 					Singleton<MyAccount>.Instance.UserUID);

		dicSendData.Add("s_TUID", 		Singleton<MyPvpInfo>.Instance.PvpTargetInfo.UID);
		dicSendData.Add("b_Win", 		IsWin);
		dicSendData.Add("f_targetHP",	Singleton<MyPvpInfo>.Instance.PvpTargetInfo.LastHpPercent);

		if (IsWin)
		{
			CGooglePlayService.IncrementingAchievement("ACHIEVEMENT_ID_PLACEHOLDER_PVP_WIN",1 );
		}
		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
        {
            return false;
        }

		PvpDefine.PvpResult pvpResult	= new PvpDefine.PvpResult();
		// i_getStar is cast directly to the result enum and is read again below, where any value
		// above 0 is logged as a win.
		pvpResult.eResult				= (PvpDefine.e_PvpResult)GetIntData("i_getStar");
		pvpResult.iPvpPoint				= GetIntData("i_Point");
		pvpResult.Gold					= GetLongData("i_MoneyGold");
		pvpResult.Powder				= GetIntData("i_MoneyPowder");


		  if(GetIntData("i_getStar") > 0)
		  {
				GoogleAnalyticsController.Instance.EventLog("PVP", "Result", "Wim", 1);
		  }
		  else
		  {
				GoogleAnalyticsController.Instance.EventLog("PVP", "Result", "Lose", 1);
		  }
			// One pair of keys is read per slot, up to e_ComboBoxSlotType.End. The keys are built
			// from the index, so slot 2 reads the probability and upgrade entries numbered 2.
			for(int i=0; i<(int)GameDefine.e_ComboBoxSlotType.End; i++)
			{
				string Pro 			= Helper.GetAppendString("f_probability{0}", i.ToString());
				string upgr 		= Helper.GetAppendString("i_upgrade{0}", i.ToString());
			
				Singleton<MyAccount>.Instance.SetPvpComboSlotInfo((GameDefine.e_ComboBoxSlotType)i, GetFloatData(Pro), GetIntData(upgr));
			}



		Singleton<MyPvpInfo>.Instance.SetPvpResult(pvpResult);

		// The rewards are added to the current balances rather than replacing them, unlike the
		// SetGold calls made in other replies.
		Singleton<MyAccount>.Instance.AddGold(pvpResult.Gold);
		Singleton<MyAccount>.Instance.AddMoneyPowder(pvpResult.Powder);

		Singleton<BattleScene>.Instance.StopPvpTimer();

		UI.BattlePopup.SetActivePvpResult();

		return true;
    }
}
