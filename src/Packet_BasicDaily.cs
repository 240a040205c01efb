using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grants today's share of the basic daily diamond subscription and shows either the shop or the
/// reward popup.
/// </summary>
public class Packet_BasicDaily : BasePacket 
{
	#region 초기화
	public Packet_BasicDaily()
	{		
		PacketName 			= "takebasicdaily";			// 패킷 이름 설정
		eProtocol			= NetworkDefine.e_ProtocolID.Account_BasicDaily;
		IsDelayPacket		= true;
	}
	#endregion	
	
	#region Client -> Server
	// Client 패킷 전송
	protected override void GetSendData()
	{	
		base.GetSendData();
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		GoogleAnalyticsController.Instance.EventLog("InAppBilling", "OpenWindow", "BasicDaily", 1);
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

		// 보상 리스트
		List<Dictionary<int, int>> dicDiamondRewardList = new List<Dictionary<int, int>>();
		// Entry 0 is today's reward and the last entry is the final day's. With a single entry,
		// both values come from it.
		object[] listDaily = GetListData("list_Daily");
		int iDaily1Ea = 0; // 오늘치 다이아 보상
		int iDaily30Ea = 0; // 마지막 날 다이아 보상
		// 0이 오늘치이다
		for(int i = 0; i < listDaily.Length; ++i)
		{
			Dictionary<string, object> Daily = listDaily[i] as Dictionary<string, object>;
			Dictionary<int, int> dicDiamondReward = new Dictionary<int, int>();

			int iType = GetIntData("i_Type", Daily);
			int iEa = GetIntData("i_EA", Daily);

			// 오늘 수령 다이아
			if(i == 0)
				iDaily1Ea = iEa;
			// 마지막 날 수령 다이아
			if(i == listDaily.Length -1)
				iDaily30Ea = iEa;
			
			dicDiamondReward.Add(iType, iEa);
			dicDiamondRewardList.Add(dicDiamondReward);
		}
		// Today's diamonds are credited before the i_Remain check, so they are granted even when
		// the shop is opened instead of the popup.
		Singleton<MyAccount>.Instance.AddCash(GetIntData("i_Today"));

		// A remaining count of 0 opens the money shop and skips the reward popup.
		if(GetIntData("i_Remain") == 0)
		{
			UI.ShopUI.Popup(ShopDefine.e_ShopMenuType.Money);
			return true;
		}

		// The popup shows days left in the current 30-day block as 30*(remain/30+1)-remain. For
		// example, remain 12 gives 18, remain 45 gives 15, and remain 0 (also the first-purchase
		// -1 case) gives 30.
		int remain = GetIntData("i_Remain");
		if(remain == -1)
			remain = 0; 		// 처음 구매시 i_Remain값이 -1로 오는 경우 처리

		// 다이아 획득 결과 UI
		if(UI.BattlePopup != null)
			UI.BattlePopup.SetActiveBasicDailyReward((30*(remain/30+1)) - remain, iDaily1Ea, iDaily30Ea-iDaily1Ea, GetIntData("i_Today"), "DailyBasicDaily_Title");

		return true;
	}	
	#endregion	
}
