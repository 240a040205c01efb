/*
 * Claims the reward for the achievement in RewardIndex and grants each listed reward by its type.
 * It then applies the achievement state from sub_Next and sorts the list again. Currency rewards
 * change account balances, while equipment types only play a menu effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_RewardAchievement : BasePacket 
{
	/// <summary>
	/// Write-only from outside the class; only GetSendData reads it.
	/// </summary>
	public int RewardIndex { private get; set; }
	
	#region 초기화
	public Packet_RewardAchievement()
	{		
		eProtocol			= NetworkDefine.e_ProtocolID.Achievement_Reward;		
		PacketName 			= "rewardachivements";		// 패킷 이름 설정
		IsDelayPacket		= true;
	}
	#endregion	
	
	#region Client -> Server
	// Client 패킷 전송
	protected override void GetSendData()
	{	
		base.GetSendData();
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);
		dicSendData.Add("i_Index", RewardIndex);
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
		
		// 보상 종류별로 지급하고 이펙트를 호출해준다
		object[] listReward = GetListData("list_reward");
		for(int i = 0; i < listReward.Length; ++i)
		{
			Dictionary<string, object> Reward = listReward[i] as Dictionary<string, object>;

			int iType = GetIntData("i_Type", Reward);
			int Ea = GetIntData("i_EA", Reward);

			switch((AchieveDefine.e_RewardType)iType)
			{
			case AchieveDefine.e_RewardType.Gold:				// 0 우주 금괴
				Singleton<MyAccount>.Instance.AddGold(Ea);
				break;
			case AchieveDefine.e_RewardType.Powder_Offense:		// 1 공격력 가루
				Singleton<MyAccount>.Instance.AddMoneyPowder(Ea);
				break;
			case AchieveDefine.e_RewardType.Essence:			// 2 콤보 에센스
				Singleton<MyAccount>.Instance.AddMoneyEssence(Ea);
				break;
			case AchieveDefine.e_RewardType.Cash:				// 3 다이아(스펠 워드)
				Singleton<MyAccount>.Instance.AddCash(Ea);
			break;
			case AchieveDefine.e_RewardType.Ticket:				// 4 하드코어 패스
				Singleton<MyAccount>.Instance.AddHardCoreTicket(Ea);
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

		// The state in sub_Next is applied only after every reward has been granted.
		Dictionary<string, object> Next = GetSubDictory("sub_Next");

		int iIndex 		= GetIntData("i_Index", Next);
		int iCurrent 	= GetIntData("i_Current", Next);
		int iMax 		= GetIntData("i_Max", Next);
		int iStatus 	= GetIntData("i_Status", Next);
		
		// An Achieved status updates the existing entry with the server's values. Any other status
		// goes through AddActiveAchieve, which updates the entry or creates it.
		if(iStatus == (int)AchieveDefine.e_AchieveStatus.Achieved)
		{
			// 서버에서 받은 정보로 갱신한다
			Singleton<MyAchievementInfo>.Instance.UpdateActiveAchieve(iIndex, iCurrent, iMax, iStatus);
		}
		else
		{
			// 그 외에는 업적 갱신 또는 생성을 해준다
			Singleton<MyAchievementInfo>.Instance.AddActiveAchieve(iIndex, iCurrent, iMax, iStatus);
		}
		
		// 서버에서 받은 업적 정보를 정렬한다
		Singleton<MyAchievementInfo>.Instance.SetSort();

		return true;
	}	
	#endregion	
}
