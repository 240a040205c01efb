/*
 * Asks the server to rebirth (timeleap) to MoveStageNum, with the strength and ads flags. On
 * success, it reloads the five combo slot rates and prices, the timeleap count and the current
 * stage. It then adds the returned gold and powder, passes them to GameManager, opens character
 * slot 1 on the first rebirth and loads the Battle scene.
 */
using UnityEngine;



public class Packet_Rebirth : BasePacket
{
	public Packet_Rebirth()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_Rebirth;
		PacketName		= "rebirth";
		IsDelayPacket	= true;
	}

	public int MoveStageNum { private get; set; }

	public bool IsStrength	{ private get; set; }
	public bool IsAds		{ private get; set; }
	

	protected override void GetSendData()
	{
		base.GetSendData();		
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);	
		
		dicSendData.Add("i_stage", MoveStageNum);		

		dicSendData.Add("b_strength", IsStrength);		
		dicSendData.Add("b_ads", IsAds);		

		// Groups stages in fives with integer division: CurLevel 12 gives (11/5)+1 = 3, and
		// MoveStageNum 1 gives 1.
		int iCurSty = (Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel - 1) / 5 + 1;
		int iMoveSty = ((MoveStageNum-1) / 5) + 1;


		GoogleAnalyticsController.Instance.EventLog("TimeLeap", 
			iCurSty + "Stage", iMoveSty + "Stage");		




		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;


		CGooglePlayService.IncrementingAchievement("ACHIEVEMENT_ID_REBIRTH", 1);

		// The rebirth cost is taken from the local cash once the server has made the rebirth.
		if(IsStrength == true)
			Singleton<MyAccount>.Instance.SetCash(Singleton<MyAccount>.Instance.Cash
				- Singleton<TableManager>.Instance.GetRebirthRewardInfo(2).iMoneyValue,2);		

		// 레벨업 콤보박스 확률 및 업글 비용 리셋
		for(int i = 0; i < 5; ++i)
		{
			// Builds the per-slot keys from the template and i for slots 0 to 4; each i is cast to
			// the combo slot type.
			string strKey_Rate	= Helper.GetAppendString("f_probability{0}", i.ToString());
			string strKey_Price	= Helper.GetAppendString("i_upgrade{0}", i.ToString());

			Singleton<MyAccount>.Instance.SetComboSlotInfo((GameDefine.e_ComboBoxSlotType)i, 
				GetFloatData(strKey_Rate), GetIntData(strKey_Price));
		}

		Singleton<MyAccount>.Instance.SetTotalTimeleapCount(GetIntData("i_timeleap"));
		
		
		Singleton<MyAccount>.Instance.BattleNormalInfo.SetCurLevel(GetIntData("i_stage"));		
		

		// 보상 처리
		long	iGold	= GetLongData("i_GetGold");
		int		IPowder	= GetIntData("i_GetPowder");


		Singleton<MyAccount>.Instance.AddGold(iGold, 2);
		Singleton<MyAccount>.Instance.AddMoneyPowder(IPowder, 2);


		Singleton<GameManager>.Instance.SetTimeleapRewardInfo(iGold, IPowder);






		// Only while no extra slot is open yet does this open slot 1 and refresh the character
		// change button.
		if(Singleton<MyCharacter>.Instance.LastOpenSlot == 0)
		{
			Singleton<MyCharacter>.Instance.SetLastOpenSlot(1);

			if(UI.Panel_CharInfo != null)
				UI.Panel_CharInfo.SetCharChangeButton();
		}
		
		Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Battle);
		
		
		return true;
	}
}
