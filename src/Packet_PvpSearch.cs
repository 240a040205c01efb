/*
 * Asks the server for a PvP opponent for the character in MyPvpInfo's current slot, and turns the
 * reply into a PvpTargetInfo. Receive sets the account gold and fills in the target's identity,
 * rewards and rank. It then builds a new BaseCharacterInfo from the equipment list, combo slot
 * indices, combo rates, passives and level. The finished target is stored in MyPvpInfo and shown
 * by the battle popup, and the PvP start and end packets later read it from there.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_PvpSearch : BasePacket 
{

    public Packet_PvpSearch(){
        PacketName = "pvpsearch";
        eProtocol = NetworkDefine.e_ProtocolID.Pvp_Search;
        IsDelayPacket = true;
    }
    protected override void GetSendData()
    {
    	base.GetSendData();
		
		
		dicSendData.Add("s_UUID", Singleton<MyAccount>.Instance.UserUID);

		int currentCharSlot	= Singleton<MyPvpInfo>.Instance.CurrentCharSlot;

		dicSendData.Add("s_charIndx", Singleton<MyCharacter>.Instance.GetCharIndex(currentCharSlot));

		m_SendData = FXJson.Write(dicSendData);
    }
    
    public override bool Receive()
    {
        if (false == base.Receive())
        {
            return false;
        }

		long	gold			= GetLongData("i_MoneyGold");

		Singleton<MyAccount>.Instance.SetGold(gold);

		//	받아야 될 정보, 캐릭터 정보 , 재료 비듀 등 ..
		PvpDefine.PvpTargetInfo	TargetInfo	= new PvpDefine.PvpTargetInfo();

		TargetInfo.SetUID(GetStringData("s_TargetUID"));
		TargetInfo.SetNickName(GetStringData("s_Name"));
		TargetInfo.SetPoint(GetIntData("i_Point"));
		TargetInfo.SetPillageGold(GetLongData("i_PillageGold"));
		TargetInfo.SetPillagePowder(GetIntData("i_PillagePowder"));
		TargetInfo.SetRank(GetIntData("i_Rank"));
		TargetInfo.SetBaseRewardGold(GetIntData("i_BaseRewardGold"));
		TargetInfo.SetBaseRewardPowder(GetIntData("i_BaseRewardPowder"));

		ObjectDefine.BaseCharacterInfo	charInfo	= new ObjectDefine.BaseCharacterInfo();
		charInfo.TableIdx								= GetIntData("i_Index");
		//	장비 정보
		object[] items									= GetListData("list_Equipments");

		if(items != null)
		{
			// The list position is used as the equipment slot index, so entry i fills
			// EquipItem[i]. Empty entries, and items not found in the item table, leave that slot
			// as the new character info had it.
			for(int i=0; i < items.Length ; ++i)
			{
				Dictionary<string, object> ItemDict		= items[i] as Dictionary<string, object>;
				bool IsEmpty							= GetBoolData("b_Empty", ItemDict);

				if(IsEmpty == false)
				{
					int itemIndex						= GetIntData("i_Index", ItemDict);
					int itemTableIndex					= ItemHelper.GetTableIndex(itemIndex);
					DBDefine.CommonItemInfo tableInfo	= Singleton<TableManager>.Instance.GetItemInfo(itemTableIndex);

					if(tableInfo != null)
					{
						int batchStat					= GetIntData("i_Str", ItemDict);
						int batchDex					= GetIntData("i_Dex", ItemDict);
						int batchDur					= GetIntData("i_Dur", ItemDict);
						int batchLuk					= GetIntData("i_Luk", ItemDict);

						// The equip object is created first. The option, table index, parsed index
						// data, level and grade are then set on it, and only after that does
						// ItemHelper.SetItem apply the four stats to the character.
						charInfo.EquipItem[i]			= ItemDefine.ItemCreator.CreateEquip(tableInfo.iKind, tableInfo.iType);
						// An option is attached only when the key exists and its value is above 0.
						if(FindKey("i_Option", ItemDict) )
						{
							int ItemOption = GetIntData("i_Option", ItemDict);
							if(ItemOption > 0)
							{
								charInfo.EquipItem[i].Option.BuffOptionIndex = ItemOption;
								charInfo.EquipItem[i].Option.DBInfo = Singleton<TableManager>.Instance.GetItemOption(ItemOption);
							}
						}
						charInfo.EquipItem[i].TableIndex= itemTableIndex;
						
						ItemHelper.ParseIndex(charInfo.EquipItem[i], itemIndex);

						charInfo.EquipItem[i].Level		= GetIntData("i_Level",	ItemDict);
						charInfo.EquipItem[i].Grade		= GetIntData("i_Grade",	ItemDict);

						ItemHelper.SetItem(charInfo, charInfo.EquipItem[i], batchStat, batchDex, batchDur, batchLuk);
					}
				}
			}
		}


		//	콤보 슬롯 정보도 받아야 된다.
		Dictionary<string, object> tmpPacketdata		= GetSubDictory("list_ComboList");
		// Combo indices go to the character info, while the combo rates read below go to the
		// target info.
		if(tmpPacketdata != null)
		{
			for(int i=0; i<(int)GameDefine.e_ComboBoxSlotType.End; i++)
			{
				string SlotName		= Helper.GetAppendString("i_index{0}",		i.ToString());
				charInfo.SlotComboIndex[i]	= GetIntData(SlotName , tmpPacketdata);
			}
		}


		tmpPacketdata		= GetSubDictory("list_ComboBox");
		if(tmpPacketdata != null)
		{
			for(int i=0; i<(int)GameDefine.e_ComboBoxSlotType.End; i++)
			{
				string ProName		= Helper.GetAppendString("f_probability{0}",		i.ToString());
				TargetInfo.SlotComboRate[i]	= GetFloatData(ProName , tmpPacketdata);
			}
		}

		//	캐릭터의 패시브 셋팅
		object[] countInfo				= GetListData("list_Passive");

		for(int i = 0 ; i < countInfo.Length ; ++i)
		{
			Dictionary<string, object> CountDictionary = countInfo[i] as Dictionary<string, object>;

			int iKind				= GetIntData("iKind" 	, CountDictionary);
			int iLevel 				= GetIntData("iLevel"	, CountDictionary);

			if(charInfo != null)
			{
				// The opponent's passives are set from kind and level alone, and no timers are
				// read for them.
				charInfo.SetOtherPassive(iKind, iLevel);
			}
		}

		//	레벨
		charInfo.Level					= GetIntData("i_Level");

		// CalcTotalEquipStat runs last, after the equipment, passives and level have all been set.
		TargetInfo.SetCharInfo(charInfo);

		charInfo.CalcTotalEquipStat();

		Singleton<MyPvpInfo>.Instance.SetPvpTargetInfo(TargetInfo);
		UI.BattlePopup.SetPvpTargetInfo();

		return true;
	}
}
