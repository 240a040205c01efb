/*
 * Redeems CouponCode and grants each listed reward of type gold, powder, essence or cash; other
 * types are recorded but not granted here. Afterwards the coupon window is closed and the reward
 * popup receives the collected map of type to amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_UseCoupon : BasePacket 
{
	public string CouponCode { get; set; }

	#region 초기화
	public Packet_UseCoupon()
	{		
		PacketName 			= "couponuse";			// 패킷 이름 설정
		eProtocol			= NetworkDefine.e_ProtocolID.Account_UseCoupon;
		IsDelayPacket		= true;
	}
	#endregion	
	
	#region Client -> Server
	// Client 패킷 전송
	protected override void GetSendData()
	{	
		base.GetSendData();
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("s_Coupon", CouponCode);
		// The coupon code is sent as the analytics label before any reply arrives.
		GoogleAnalyticsController.Instance.EventLog("Coupon", "Use", CouponCode, 1);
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
		Dictionary<int, int> dicAchiveList = new Dictionary<int, int>();
		object[] listReward = GetListData("list_CouponUse");
		for(int i = 0; i < listReward.Length; ++i)
		{
			Dictionary<string, object> reward = listReward[i] as Dictionary<string, object>;
			int iType = GetIntData("i_Type", reward);
			int iEa = GetIntData("i_EA", reward);
			// Dictionary.Add throws on a repeated key, so a reply that lists one type twice throws
			// before that reward is granted.
			dicAchiveList.Add(iType, iEa);

			switch((AchieveDefine.e_RewardType)iType)
			{
			case AchieveDefine.e_RewardType.Gold:				// 0 우주 금괴
				Singleton<MyAccount>.Instance.AddGold(iEa);
				break;
			case AchieveDefine.e_RewardType.Powder_Offense:		// 1 공격력 가루
				Singleton<MyAccount>.Instance.AddMoneyPowder(iEa);
				break;
			case AchieveDefine.e_RewardType.Essence:			// 2 콤보 에센스
				Singleton<MyAccount>.Instance.AddMoneyEssence(iEa);
				break;
			case AchieveDefine.e_RewardType.Cash:				// 3 다이아(스펠 워드)
				Singleton<MyAccount>.Instance.AddCash(iEa);
				break;
			}
		}

		// 닫기
		if(UI.Coupon != null)
			UI.Coupon.OnClick_Cancel();

		// ui 갱신
		if(UI.BattlePopup != null)
			UI.BattlePopup.SetActiveCouponReward(dicAchiveList);

		return true;
	}	
	#endregion	
}
