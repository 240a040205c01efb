using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Handles the Google sign-in reply: it stores the account, characters, currencies and progress,
/// and then picks the next scene.
/// </summary>
public class Packet_AuthGoogle : BasePacket 
{
	#region 초기화
	public Packet_AuthGoogle()
	{	
		// The packet name is shared with other SNS logins; the "i_Type" sent below tells the
		// server this is the Google path.
		eProtocol			= NetworkDefine.e_ProtocolID.Account_Google;
		PacketName			= "AuthSNS";
		IsDelayPacket		= true;
	}	
	#endregion	

	#region Client -> Server
	// Client 패킷 전송
	protected override void GetSendData()
	{	
		base.GetSendData();
		dicSendData.Add("s_Token", MyPlayerPrefs.LoadGoogleToken());

		// Asset-bundle builds report their APK version, and other builds always send 0.
		if(GameManager.IsAssetBundle == true)
		{
			dicSendData.Add("s_Ver", AssetBundleManager.ApkVer);
		}
		else dicSendData.Add("s_Ver", 0);
		
		dicSendData.Add("i_Type", 2);		// 2 = Google

		m_SendData	= FXJson.Write(dicSendData);
	}	
	#endregion

	#region Server -> Client
	// Server 패킷 해석
	public override bool Receive()
	{	
		if(base.Receive() == false)
		{	
			return false;
		}

		// The UUID goes into the account and analytics before anything else, so any later call
		// that reads UserUID sees the new account.
		string strUUID = GetStringData("s_UUID");
		Singleton<MyAccount>.Instance.SetUserUID(strUUID);
		GoogleAnalyticsController.Instance.SetUserID(strUUID);
		GoogleAnalyticsController.Instance.EventLog("Login", "Auth", "Google", 1);
		// lib -> login
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.setUserId(strUUID);
		// lib -> LiveOps -> push
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.initialize();
		// push -> off
		if(PlayerPrefs.GetInt("push") == 0)
			IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.pause();
		

		// Read early but used only at the end: an empty nickname, or one equal to the UUID, sends
		// the player to the character scene instead of the PVP server.
		string strNickName = GetStringData("s_NickName");

		// 해당 유저의 캐릭터 정보 셋팅
		Singleton<MyCharacter>.Instance.SetCurrentCharSlot(GetIntData("i_CurrentCharacter"));
		Singleton<MyCharacter>.Instance.SetLastOpenSlot(GetIntData("i_Unlock"));

		// 보유 캐릭터 목록
		Dictionary<string, object> dicOwnPlayers = GetSubDictory("list_OwnPlayers");
		// list_OwnPlayers is keyed by the strings "0", "1", … up to Count-1. A gap in the keys
		// means a character is never added.
		for(int i = 0; i < dicOwnPlayers.Count; ++i)
		{
			string charUID = GetStringData(i.ToString(), dicOwnPlayers);
			Singleton<MyCharacter>.Instance.AddCharIndex(charUID);
		}
		// The dictionary variable is reused for the combo box block below.
		dicOwnPlayers.Clear();

		// 콤보박스 정보 셋팅
		dicOwnPlayers = GetSubDictory("list_ComboBox");
		// Exactly five combo box slots are read, and each index is cast to e_ComboBoxSlotType, so
		// the enum must cover 0 to 4.
		for(int i = 0; i < 5; i ++)
		{
			string strProbability = Helper.GetAppendString("f_probability{0}", i.ToString());
			string strUpgrade = Helper.GetAppendString("i_upgrade{0}", i.ToString());
			Singleton<MyAccount>.Instance.SetComboSlotInfo((GameDefine.e_ComboBoxSlotType)i, GetFloatData(strProbability, dicOwnPlayers), GetIntData(strUpgrade, dicOwnPlayers));
		}

		// 재화 셋팅
		Singleton<MyAccount>.Instance.SetGold(GetLongData("i_MoneyGold"));
		Singleton<MyAccount>.Instance.SetMoneyPowder(GetIntData("i_MoneyPowder"));
		Singleton<MyAccount>.Instance.SetMoneyEssence(GetIntData("i_MoneyEssence"));
		Singleton<MyAccount>.Instance.SetCash(GetIntData("i_Cash"));

		// 시간 도약 횟수 셋팅
		Singleton<MyAccount>.Instance.SetTotalTimeleapCount(GetIntData("i_Timeleap"));
        
		// 해당 유저의 전투 정보 셋팅
		Singleton<MyAccount>.Instance.BattleNormalInfo.SetCurLevel(GetIntData("i_Stage"));
		Singleton<MyAccount>.Instance.BattleNormalInfo.SetMaxLevel(GetIntData("i_MaxStage"));
		Singleton<MyAccount>.Instance.BattleNormalInfo.SetTotalKillMonster(GetIntData("i_Enemy"));

		// 해당 유저의 하드코어 티켓 셋팅
		Singleton<MyAccount>.Instance.SetHardCoreTicket(GetIntData("i_Ticket"));

		// 광고 보상 정보 셋팅
		Singleton<AdRewardInfo>.Instance.SetRemainAdCount(GetIntData("i_RemainAdsCount"));

		// PVP 리그 셋팅
		Singleton<MyPvpInfo>.Instance.SetProgressLeague((PvpDefine.e_LeagueType)GetIntData("i_Rank"));

		// 자동판매 on/off
		Singleton<MyAccount>.Instance.SetAutoSell(GetIntData("i_AutoSell"), true);

		// 로그인 후 이동할 씬을 결정한다
		// 첫 접속이거나 닉네임을 수정할 유저라면 새로운 닉네임을 설정할 씬으로 이동한다
		// 그렇지 않으면 PVP 준비 상태를 요청한다
        
		if(strNickName == string.Empty || strUUID == strNickName)
		{
			// 캐릭터 선택 씬
			Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Character);
		}
		else
		{
			// 자기 정보 설정
			Singleton<MyAccount>.Instance.SetNickName(strNickName);
			// PVP서버 접속
			Singleton<NetworkManager>.Instance.Send_PvpReadyStatus();
		}
		return true;
	}
	#endregion
}
