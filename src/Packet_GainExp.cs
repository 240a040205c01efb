/*
 * Reports a normal stage clear and applies the outcome. The request carries the UUID, the
 * character index and, in a live battle map, the current stage level. The reply sets the
 * character's level and experience, the stage counters and the kill count. It adds each listed
 * reward along with a code for the spawned monster's rank, posts two leaderboards and, in the
 * Battle scene, runs the stage-clear flow.
 */
using UnityEngine;
using System.Collections.Generic;



public class Packet_GainExp : BasePacket
{
	public Packet_GainExp()
	{
		eProtocol		= NetworkDefine.e_ProtocolID.Battle_GetExp;		
		PacketName		= "getcharexp";		
		IsDelayPacket	= true;
	}
	
	protected override void GetSendData()
	{
		base.GetSendData();
		
		dicSendData.Add("s_UUID", 		Singleton<MyAccount>.Instance.UserUID);		
		dicSendData.Add("s_charIndx",	Singleton<MyCharacter>.Instance.GetCurrentCharIndex());		


		if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle
			&& Singleton<BattleScene>.Instance.thisBattleMap != null)
		{
			// The value sent under i_GainExp is the stage level. It is omitted outside a battle
			// map.
			dicSendData.Add("i_GainExp", Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel);		
		}

		GoogleAnalyticsController.Instance.EventLog("Stage","Stage",
			Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel + "Clear");		




		m_SendData = FXJson.Write(dicSendData);		
	}
	

	public override bool Receive()
	{
		// Runs before the result check, so assets are unloaded even when the request failed.
		Resources.UnloadUnusedAssets();

		if(base.Receive() == false)
			return false;


		string strCharIdx = GetStringData("s_CharIdx");



		ObjectDefine.BaseCharacterInfo baseCharInfo	= Singleton<MyCharacter>.Instance.GetInfo(strCharIdx);

		// An unknown character index ends with false without showing an error.
		if(baseCharInfo == null)
			return false;


		int iCurrentLevel	= GetIntData("i_Level");

		CGooglePlayService.PostLeaderBoard("LEADERBOARD_ID_CHARACTER_LEVEL", iCurrentLevel);

		// Compared before the level is overwritten; a stored 9 and a reply of 10 mark a level-up.
		bool	bIsLevelUP	= (baseCharInfo.Level < iCurrentLevel);

		baseCharInfo.Level				= iCurrentLevel;
		baseCharInfo.CurrentLevelExp	= GetIntData("i_Exp");

		if(UI.Panel_CharInfo != null)
		{
			UI.Panel_CharInfo.SetExp(baseCharInfo.CurrentLevelExp, baseCharInfo.RequiredLvUpExp);			
		}


		Singleton<MyAccount>.Instance.BattleNormalInfo.SetTotalKillMonster(GetIntData("i_Enemy"));		

		Singleton<MyAccount>.Instance.BattleNormalInfo.SetCurLevel(GetIntData("i_Stage"));		
		Singleton<MyAccount>.Instance.BattleNormalInfo.SetMaxLevel(GetIntData("i_MaxStage"));		



		
		Singleton<MyAccount>.Instance.UpdateUnlockAutoSell();


		// 0 일반, 1 보스, 2 씬보스
		int iMonsterType = 0;

		// Boss and MiddleBoss give 1, SceneBoss gives 2, and anything else gives 0. The code is
		// passed to the gold, powder and cash adds, but not to the essence add.
		if(Singleton<BattleScene>.Instance.SpawnMonLevel == ObjectDefine.e_MonsterLevel.Boss 
			|| Singleton<BattleScene>.Instance.SpawnMonLevel == ObjectDefine.e_MonsterLevel.MiddleBoss)
		{
			iMonsterType = 1;
		}
		else if(Singleton<BattleScene>.Instance.SpawnMonLevel == ObjectDefine.e_MonsterLevel.SceneBoss)
		{		
			iMonsterType = 2;
		}



		object[] _dicList = GetListData("list_Reward");

		// list_Reward must be present, since a null array has no Length.
		if(_dicList.Length > 0)
		{
			for(int i = 0; i < _dicList.Length; i++)
			{
				Dictionary<string, object> dic = _dicList[i] as Dictionary<string, object>;
				
				// Each entry is its own dictionary holding i_Type and i_EA.
				DBDefine.e_EconomyType	eType	= (DBDefine.e_EconomyType)GetIntData("i_Type", dic);				
				int						iEA		= GetIntData("i_EA", dic);				
				
				switch(eType)
				{
				case DBDefine.e_EconomyType.Gold:
				
					Singleton<MyAccount>.Instance.AddGold(iEA, iMonsterType);				
					
					break;
				case DBDefine.e_EconomyType.Powder:
				
					Singleton<MyAccount>.Instance.AddMoneyPowder(iEA, iMonsterType);				
					
					break;
				case DBDefine.e_EconomyType.Essence:
				
					Singleton<MyAccount>.Instance.AddMoneyEssence(iEA);				
					
					break;
				case DBDefine.e_EconomyType.Cash:
					
					Singleton<MyAccount>.Instance.AddCash(iEA, iMonsterType);				
					
					break;

				case DBDefine.e_EconomyType.Ticket:

					Singleton<MyAccount>.Instance.AddHardCoreTicket(iEA);


					break;

				// Equipment rewards only add a menu effect here, and unknown types add the armor
				// effect.
				case DBDefine.e_EconomyType.Weapon_01:

					if(UI.Menu != null)
						UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Weapon);


					break;

				case DBDefine.e_EconomyType.Armor_01:

					if(UI.Menu != null)
						UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Armor);

					break;

				case DBDefine.e_EconomyType.Accessory_01:

					if(UI.Menu != null)
						UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Acc);

					break;

				default:

					if(UI.Menu != null)
						UI.Menu.AddMenuEffect(GameDefine.e_DropItemType.DropItem_Armor);

					break;
				}
			}
		}


		// 스테이지 클리어
		CGooglePlayService.PostLeaderBoard("LEADERBOARD_ID_STAGE", GetIntData("i_Stage"));



		if(Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle)
		{
			// The level-up flag is stored before StageClear runs.
			Singleton<BattleScene>.Instance.IsCharerLevelUp = bIsLevelUP;

			Singleton<BattleScene>.Instance.StageClear(true, true);
		}

		
		return true;
	}
}
