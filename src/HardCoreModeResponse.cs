/*
 * Holds three timeleap (hard core) mode packets, and each one sends the account UUID. Start resets
 * the local hard core state from the server's best level, kill count and ticket count, then loads
 * the hard core battle scene. Stage clear also sends the current level and character index, and
 * adds the returned gold and powder to the run's reward totals. End stores the best level and kill
 * count, shows the result popup when it exists, and posts the reached stage to a leaderboard.
 */
using UnityEngine;



// 타임리프 모드 종료
public class Packet_HardCore_EndMode : BasePacket
{
	public Packet_HardCore_EndMode()
	{
		PacketName		= "endhard";		
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_HardCore_End;		
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData()
	{
		base.GetSendData();

		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);		

		// The event label joins the level number and text; for example, CurLevel 7 gives
		// 7StageEnd.
		GoogleAnalyticsController.Instance.EventLog("HardCore", "HardCore",
			Singleton<MyAccount>.Instance.BattleHardInfo.CurLevel + "StageEnd");		

		m_SendData = FXJson.Write(dicSendData);		
	}
	

	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
	
		
		// Read once and used for both the result popup and the leaderboard post.
		int	iCurrentStatgeLevel	= GetIntData("i_CurrentHard");


		Singleton<MyAccount>.Instance.BattleHardInfo.SetMaxLevel(GetIntData("i_MaxHard"));		
		Singleton<MyAccount>.Instance.BattleHardInfo.SetTotalKillMonster(GetIntData("i_TotalKill"));	


		if(UI.BattlePopup != null)
			UI.BattlePopup.SetActiveHardCoreResult(iCurrentStatgeLevel);


		// 타임리프 스테이지 클리어
		CGooglePlayService.PostLeaderBoard("LEADERBOARD_ID_TIMELEAP_CLEAR", iCurrentStatgeLevel);

		
		return true;
	}
}



// 타임리프 스테이지 클리어
public class Packet_HardCore_StageClear : BasePacket
{
	public Packet_HardCore_StageClear()
	{
		PacketName		= "hardstage";		
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_HardCore_StageClear;		
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);	
		dicSendData.Add("i_Level", Singleton<MyAccount>.Instance.BattleHardInfo.CurLevel);
		dicSendData.Add("s_CharIdx", Singleton<MyCharacter>.Instance.GetCurrentCharIndex());	
		
		GoogleAnalyticsController.Instance.EventLog("HardCore", "HardCore",
			Singleton<MyAccount>.Instance.BattleHardInfo.CurLevel + "StageClear");		


		m_SendData = FXJson.Write(dicSendData);		
	}
	
	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;
		

		long	iGetGold	= GetLongData("i_GetGold");
		int		iGetPowder	= GetIntData("i_GetPowder");

		// These rewards go into BattleHardInfo here, not into the account balances.
		Singleton<MyAccount>.Instance.BattleHardInfo.AddRewardGold(iGetGold);
		Singleton<MyAccount>.Instance.BattleHardInfo.AddRewardPowder(iGetPowder);

		
		return true;
	}
}



// 타임리프 모드 시작
public class Packet_HardCore_StartMode : BasePacket
{
	public Packet_HardCore_StartMode()
	{
		PacketName		= "starthard";		
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_HardCore_Start;		
		IsDelayPacket	= true;
	}

	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);		

		// The subtraction runs before the concatenation, so MaxLevel 5 yields the label 4Start.
		GoogleAnalyticsController.Instance.EventLog("HardCore", "HardCore",
			Singleton<MyAccount>.Instance.BattleHardInfo.MaxLevel - 1 + "Start");		

		CGooglePlayService.UnlockAchievement("ACHIEVEMENT_ID_TIMELEAP");

		m_SendData = FXJson.Write(dicSendData);		
	}


	public string SelectCharUID;


	public override bool Receive()
	{
		if(base.Receive() == false)
			return false;


		// Init runs before the max level is set, so it cannot reset the values written after it.
		Singleton<MyAccount>.Instance.BattleHardInfo.Init();

		int iMaxLevel	= GetIntData("i_MaxHard");
		
		Singleton<MyAccount>.Instance.BattleHardInfo.SetMaxLevel(iMaxLevel);


		// The run resumes one below the best level: i_MaxHard 6 puts CurLevel at 5, while a value
		// of 1 or less keeps the level Init left.
		if(iMaxLevel > 1)
			Singleton<MyAccount>.Instance.BattleHardInfo.CurLevel = iMaxLevel - 1;
		

		Singleton<MyAccount>.Instance.BattleHardInfo.SetTotalKillMonster(GetIntData("i_TotalKill"));	
		
		
		Singleton<MyAccount>.Instance.SetHardCoreTicket(GetIntData("i_Ticket"), false);
		
		// The scene load comes last, so the new scene starts from the state set above.
		Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Battle_HardCore);
		
		return true;
	}
}
