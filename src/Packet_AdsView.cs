using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reports a finished ad watch and applies the ticket, buff and cooldown results.
/// </summary>
public class Packet_AdsView : BasePacket 
{
	#region 초기화
	public Packet_AdsView()
	{		
		eProtocol			= NetworkDefine.e_ProtocolID.Ads_View;		
		PacketName 			= "viewads";		// 패킷 이름 설정
		IsDelayPacket		= true;
	}
	#endregion	
	
	#region Client -> Server
	// Client 패킷 전송
	protected override void GetSendData()
	{	
		base.GetSendData();
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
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

		// 구글 플레이 광고 시청 업적
		CGooglePlayService.IncrementingAchievement("ACHIEVEMENT_ID_PLACEHOLDER", 1);

		// The server's remaining count replaces the local one instead of being decremented.
		Singleton<AdRewardInfo>.Instance.SetRemainAdCount(GetIntData("i_RemainAdsCount"));

		string strTime = GetStringData("l_CoolTime");
		// long.Parse throws if l_CoolTime is missing or not numeric, and the rest of the reply is
		// then skipped.
		long lCooltime = long.Parse(strTime);
		float fremainTime = Helper.GetRemainTime(lCooltime);
		// 다시보기 - 하드코어 패스 또는 보상 보기 1% 다시보기
		Singleton<AdRewardInfo>.Instance.SetAdsRemainCoolTime(1, fremainTime);

		// The ticket is granted only when the key is present and positive.
		if(FindKey("i_Ticket"))
		{
			int iTicket = GetIntData("i_Ticket");
			if(iTicket > 0)
			{
				Singleton<AdRewardInfo>.Instance.SetRewardTicketCount(iTicket);
				// 광고 보고 하드코어 티켓 전리품
				Singleton<MyAccount>.Instance.AddHardCoreTicket(iTicket);
			}
		}
		// 보상 보기 1% 버프 아이디 리스트
		object[] listBuffReward = GetListData("list_GetBuffIndex");
		for(int i = 0; i < listBuffReward.Length; ++i)
		{
			Dictionary<string, object> BuffIndex = listBuffReward[i] as Dictionary<string, object>;
			int iBuffIndex = GetIntData("i_Index", BuffIndex);
			Singleton<AdRewardInfo>.Instance.AddRewardBuff(iBuffIndex);
		}

		// activebuff
		object[] ActiveBuff = GetListData("list_ActiveBuff");
		// Active buffs are cleared only when the server sends at least one. An empty list keeps
		// the current buffs.
		if(ActiveBuff.Length > 0)
		{
			// 보고 있는 버프가 만료 되어서 삭제 하지 않았을 수도 있으니까 미리 다 지운다
			Singleton<MyBuffInfo>.Instance.AllActiveBuffClear();
			// 보고 있는 버프 진행
			for(int i = 0; i < ActiveBuff.Length; ++i)
			{
				Dictionary<string, object> objBuff = ActiveBuff[i] as Dictionary<string, object>;
				
				int iBuffIndex = GetIntData("i_Index", objBuff);
				string strRemainTime = GetStringData("l_Time", objBuff);
				long lRemainTime = long.Parse(strRemainTime);
				float fRemainTime = Helper.GetRemainTime(lRemainTime);
				
				// 버프 게이지 갱신
				Singleton<MyBuffInfo>.Instance.UpdateActiveBuff(iBuffIndex, fRemainTime);
			}
		}
		
		// 광고보상 팝업창
		if(UI.BattlePopup != null)
			UI.BattlePopup.SetActiveAds(false);

		// 하드코어 도전 버튼 갱신
		if(UI.Menu != null)
			UI.Menu.SetAlertHardCore();
		
		return true;
	}	
	#endregion	
}
