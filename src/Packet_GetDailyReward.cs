/*
 * Claims the daily attendance reward. The reply carries totals, not deltas: the cash and powder
 * rewards are each the server total minus the local balance, and adding them leaves the local
 * balance equal to the server's. The per-day reward maps are built only to feed the result popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_GetDailyReward : BasePacket 
{
	
	#region 초기화
	public Packet_GetDailyReward()
	{		
		PacketName 			= "takecash";		// 패킷 이름 설정
		eProtocol			= NetworkDefine.e_ProtocolID.Account_GetDailyReward;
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

		List<Dictionary<int, int>> dicDailyRewardList = new List<Dictionary<int, int>>();
		object[] listDaily = GetListData("list_Daily");

		for(int i = 0; i < listDaily.Length; ++i)
		{
			Dictionary<string, object> Daily = listDaily[i] as Dictionary<string, object>;
			Dictionary<int, int> dicDailyReward = new Dictionary<int, int>();

			object[] listDailyReward = GetListData("list_reward", Daily);
			for(int j = 0; j < listDailyReward.Length; ++j)
			{
				Dictionary<string, object> DailyReward = listDailyReward[j] as Dictionary<string, object>;

				int iType = GetIntData("i_Type", DailyReward);
				int iEa = GetIntData("i_EA", DailyReward);
				
				// Dictionary.Add throws on a repeated key, so a day that lists the same reward
				// type twice makes the parse throw.
				dicDailyReward.Add(iType, iEa);
			}
			
			dicDailyRewardList.Add(dicDailyReward);
		}

		int iTotalCash = GetIntData("i_Cash");
		long iCurrCash = Singleton<MyAccount>.Instance.Cash;
		// Example: a server i_Cash of 150 and a local Cash of 100 give a reward of 50. If the
		// local balance is higher, the negative difference is added as it is.
		long iRewardCash = iTotalCash - iCurrCash;
		Singleton<MyAccount>.Instance.AddCash(iRewardCash);

		int iTotalPowder = GetIntData("i_Powder");
		long iCurrPowder = Singleton<MyAccount>.Instance.Money_Powder;
		long iRewardPowder =  iTotalPowder - iCurrPowder;
		Singleton<MyAccount>.Instance.AddMoneyPowder(iRewardPowder);

		// 출석 보상
		if(UI.BattlePopup != null)
			UI.BattlePopup.SetActiveDailyRewardResult(GetIntData("i_Day"), iRewardCash, iRewardPowder, dicDailyRewardList);

		return true;
	}	
	#endregion	
}
