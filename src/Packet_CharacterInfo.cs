/*
 * Requests the status of the character in CharacterSlot and rebuilds a BaseCharacterInfo from the
 * reply: its base values, combo slots, extended combo slots and equipped items. After EquipList
 * places the equipment, the required level-up experience and the total equipment stats are
 * computed. The info is then stored in MyCharacter and the extended combos are applied. A passive
 * list request follows for the same character UID, so each reply starts one more request.
 */
using UnityEngine;
using System.Collections.Generic;

public class Packet_CharacterInfo : BasePacket 
{
	/// <summary>
	/// Must be set before sending, because GetSendData turns this slot into a character UID through
	/// MyCharacter.
	/// </summary>
	public int CharacterSlot { get; set; }

	#region 초기화
	public Packet_CharacterInfo()
	{			
		eProtocol		= NetworkDefine.e_ProtocolID.Account_Character_Info;
		PacketName		= "getcharacterstatus";
		IsDelayPacket	= true;
	}
	#endregion	
	
	#region Client -> Server
	// Client 패킷 전송
	protected override void GetSendData()
	{	
		base.GetSendData();
		dicSendData.Add("s_character", Singleton<MyCharacter>.Instance.GetCharIndex(CharacterSlot));
		m_SendData = FXJson.Write(dicSendData);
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
		
		// 응답해온 캐릭터 인덱스
		string strCharUID = GetStringData("s_CharIdx");
		
		ObjectDefine.BaseCharacterInfo CharInfo = new ObjectDefine.BaseCharacterInfo();

		CharInfo.CharacterUID	= strCharUID;
		CharInfo.TableIdx 		= GetIntData("i_Index");
		CharInfo.Level 			= GetIntData("i_Level");
		CharInfo.CurrentLevelExp= GetIntData("i_Exp");
		CharInfo.TotalExp 		= GetIntData("i_TotalExp");
		CharInfo.RemainPoint	= GetIntData("i_RemainPoint");

		// The character type is derived from CharInfo, so TableIdx has to be assigned before this
		// call.
		int iChracterType = CharInfo.GetChracterType();
		
		// 캐릭터 기본 정보
		Singleton<TableManager>.Instance.InitComboTreeInfo(CharInfo.CharComboTree, iChracterType);
		int ChType = GetIntData("i_Type");
		
		
		Dictionary<string, object> dicComboList = GetSubDictory("list_ComboList");		
		
		// If the sub-dictionary is missing, the slot arrays keep their initial values; otherwise
		// keys i_index0 to i_index4 fill the five regular slots.
		if(dicComboList != null)
		{

			for(int i = 0; i < 5; ++i)
			{
				string strSlot = Helper.GetAppendString("i_index{0}", i.ToString());
				CharInfo.SlotComboIndex[i] = GetIntData(strSlot, dicComboList);
			}
		}

		Dictionary<string, object> dicExComboList = GetSubDictory("list_ExComboList");
		if(dicExComboList != null)
		{
			for(int i = 0; i < 11; ++i) // 11개 <= 10 + 1 (10 = 추가 액티브 콤보 슬롯 최대 수, 1 = 기본 1슬롯 포함)
			{
				// Keys run from i_Exindex0 to i_Exindex10.
				string strSlot = Helper.GetAppendString("i_Exindex{0}", i.ToString());
				CharInfo.SlotExComboIndex[i] = GetIntData(strSlot, dicExComboList);
			}
		}
		
		// 현재 캐릭터 슬롯 번호
		int iPlayerSlot = Singleton<MyCharacter>.Instance.GetPlayerSlot(CharInfo.CharacterUID);

		// 장착 아이템 처리
		EquipList(CharInfo, iPlayerSlot);

		// 레벨별 필요한 경험치 셋팅
		CharInfo.UpdateRequireLvUpExp();
		// Totals the equipment stats, so it must stay after EquipList has placed every item.
		CharInfo.CalcTotalEquipStat();

		// 캐릭터 정보 추가
		Singleton<MyCharacter>.Instance.AddInfo(CharInfo);

		// 확장 슬롯 적용
		Singleton<MyCharacter>.Instance.ApplyExCombo(Singleton<MyCharacter>.Instance.GetPlayerSlot(CharInfo.CharacterUID));

		//새로운 캐릭터의 정보를 가져와야 하니 패시브 리스트를 요청한다.
		Singleton<NetworkManager>.Instance.Send_PassiveList(CharInfo.CharacterUID);
		return true;

	}	
	#endregion	

	#region 헬퍼 함수
	// 장착 아이템 처리
	public void EquipList(ObjectDefine.BaseCharacterInfo CharInfo, int PlayerSlot)
	{
		// Position i in list_Equipments is used directly as the equipment slot, so empty entries
		// and unknown items leave their slot untouched while later entries keep their own
		// position.
		object[] EquipItemList = GetListData("list_Equipments");		
		for(int i = 0; i < EquipItemList.Length; ++i)
		{
			Dictionary<string, object> EquipItem = EquipItemList[i] as Dictionary<string, object>;

			// 빈슬롯 체크
			bool bEmpty = GetBoolData("b_Empty", EquipItem);
			
			// 아이템이 있으면
			if(bEmpty == false)
			{
				// 장착 아이템 정보
				// 장착 아이템 UID			
				string strUID = GetStringData("s_UID", EquipItem);
				// The raw i_Index is kept for ItemHelper.ParseIndex, while the value from
				// ItemHelper.GetTableIndex is used for the table lookup and stored as TableIndex.
				int iEquipItemTableIndex = GetIntData("i_Index", EquipItem);
				int iEquipItemTableIndex1 = ItemHelper.GetTableIndex(iEquipItemTableIndex);
				
				DBDefine.CommonItemInfo itemInfo = Singleton<TableManager>.Instance.GetItemInfo(iEquipItemTableIndex1);

				// An item with no table entry is skipped entirely, so its slot stays unset.
				if(itemInfo != null)
				{
					// 장착 아이템 스탯
					int iEquipItemStr = GetIntData("i_Str", EquipItem);
					int iEquipItemDex = GetIntData("i_Dex", EquipItem);
					int iEquipItemDur = GetIntData("i_Dur", EquipItem);
					int iEquipItemLuk = GetIntData("i_Luk", EquipItem);

					// 팩토리에서 장비 생성
					CharInfo.EquipItem[i] = ItemDefine.ItemCreator.CreateEquip(itemInfo.iKind, itemInfo.iType);
					ItemDefine.Equip Item = CharInfo.EquipItem[i];
					Item.OwnPlayer = PlayerSlot;

					// 아이템 옵션 처리
					if(FindKey("i_Option", EquipItem))
					{
						int iEquipItemOption = GetIntData("i_Option", EquipItem);
						// An option value of zero or below is treated as no option.
						if(iEquipItemOption > 0)
						{
							Item.Option.BuffOptionIndex = iEquipItemOption;
							Item.Option.DBInfo = Singleton<TableManager>.Instance.GetItemOption(iEquipItemOption);
						}
					}
						
					Item.strUID = strUID;
					Item.TableIndex = iEquipItemTableIndex1;

					ItemHelper.ParseIndex(Item, iEquipItemTableIndex);
					
					Item.Level	=	GetIntData("i_Level", EquipItem);
					Item.Grade	=	GetIntData("i_Grade", EquipItem);

					// 아이템 stat 셋팅 처리
					ItemHelper.SetItem(CharInfo, Item, iEquipItemStr, iEquipItemDex, iEquipItemDur, iEquipItemLuk);

					// 아이템 강화제련 셋팅
					if(FindKey("i_Status", EquipItem))
					{
						int iStatus = GetIntData("i_Status", EquipItem);
						// A positive i_Status means an upgrade is in progress, so the completion
						// time is turned into a remaining time and the upgrade resumes on the
						// equipped item.
						if(iStatus > 0)
						{
							float fRemainTime = 0f;
							long CompleteTime = GetLongData("l_CompleteTime", EquipItem);
							Helper.GetRemainTime(CompleteTime, out fRemainTime);
							
							Item.ResumeUpgrade(fRemainTime, (ItemDefine.e_UpgradeMode)iStatus, ItemDefine.e_ItemLocationType.Equip);
						}
					}
						
					// 아이템의 등급에 따른 한계 등급을 설정한다
					int i_Rare = GetIntData("i_Rare", EquipItem);
					DBDefine.RateInfo rateInfo = Singleton<TableManager>.Instance.GetRateInfo(i_Rare);
					// rateInfo is used without a null check, so i_Rare must match an entry in the
					// rate table.
					Item.GradeLimit = rateInfo.iGradeLimit;
				}
			}
		}
	}
	#endregion
}
