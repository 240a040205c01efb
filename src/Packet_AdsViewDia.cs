/*
 * Requests the diamond-ad reward for the current user and, on a successful reply, restarts the
 * second ad cooldown slot and then grants each listed reward by its type. Currency types are added
 * to the account. A diamond reward is also recorded in AdRewardInfo and reopens the ad reward
 * popup. Equipment types only trigger a menu effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_AdsViewDia : BasePacket 
{
	#region 초기화
	public Packet_AdsViewDia()
	{		
		eProtocol			= NetworkDefine.e_ProtocolID.AdsDia_View;		
		PacketName 			= "viewdiaads";		// 패킷 이름 설정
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

		// The cooldown arrives as a string that holds a long, and long.Parse throws if the value
		// is not numeric, so every successful reply must carry a numeric l_DiaCoolTime.
		string strTime = GetStringData("l_DiaCoolTime");
		long lCooltime = long.Parse(strTime);
		float fremainTime = Helper.GetRemainTime(lCooltime);
		// Slot 2 is the diamond-ad cooldown, while Packet_AdsView sets slot 1 for the plain ad.
		Singleton<AdRewardInfo>.Instance.SetAdsRemainCoolTime(2, fremainTime);

		// 리워드 리스트
		object[] listReward = GetListData("list_Reward");
		// With an empty reward list only the cooldown changes.
		if(listReward.Length > 0)
		{
			for(int i = 0; i < listReward.Length; ++i)
			{
				Dictionary<string, object> objReward = listReward[i] as Dictionary<string, object>;
				
				int iType = GetIntData("i_Type", objReward);
				int iEa = GetIntData("i_EA", objReward);

				// 타입별로 추가해준다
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
				// Only this case records the diamond amount and reopens the popup; the other types
				// only change a balance or play an effect.
				case AchieveDefine.e_RewardType.Cash:				// 3 다이아(스펠 워드)
					Singleton<MyAccount>.Instance.AddCash(iEa);
					// 광고보고 다이아 획득 저장 추가
					Singleton<AdRewardInfo>.Instance.SetRewardDiamond(iEa);
					// 광고보상 팝업창
					if(UI.BattlePopup != null)
						UI.BattlePopup.SetActiveAds(true);
					break;
				case AchieveDefine.e_RewardType.Ticket:				// 4 하드코어 패스
					Singleton<MyAccount>.Instance.AddHardCoreTicket(iEa);
					break;
				case AchieveDefine.e_RewardType.Weapon:				// 10 증폭기
					if(UI.Menu != null)
						UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Weapon);
					break;
				case AchieveDefine.e_RewardType.Armor:				// 20 갑옷
					if(UI.Menu != null)
						UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Armor);
					break;
				case AchieveDefine.e_RewardType.Acce:				// 30 보조장비
					if(UI.Menu != null)
						UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Acc);
					break;
				// Unknown reward types fall back to the armor menu effect, the same as Armor.
				default:
					if(UI.Menu != null)
						UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Armor);
					break;
				}
			}
		}

		return true;
	}	
	#endregion	
}
