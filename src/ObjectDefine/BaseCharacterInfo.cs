/*
 * Holds one character's progression, equipment, equipped combo slots, set-effect state and passive
 * skills, and keeps the derived values in step when equipment changes. EquipSlot moves an item
 * between the character inventory and the eight-entry EquipItem array. It then rebuilds the
 * equipment stat totals, recounts prefix and name sets, and refreshes the live BattleObject and
 * the UI. Recounting sets also pushes set-option percentages into the PassiveSkill objects.
 * Passive skills are created from the passive table when the object is constructed and are later
 * levelled through the LevelUp/Update/SetOther calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ObjectDefine
{
    using DBDefine;
    using ItemDefine;
    using ComboTreeDefine;
    using PassiveSkillDefine;

	/// <summary>
	/// One instance per character; PassiveSkill objects keep a back-reference to it so they can
	/// find the matching BattleObject through CurrentPlayerType.
	/// </summary>
	public class BaseCharacterInfo
	{
        // 고유 UID
        public string           CharacterUID;
        /// <summary>
        /// GetChracterType derives the character type from this index, so it also decides which
        /// player object CurrentPlayerType resolves to.
        /// </summary>
        public int              TableIdx;                                   // 캐릭터 테이블 인덱스

        // 캐릭터 힘
        public int              Level;                                      // 레벨
        public int              CurrentLevelExp;                            // 현재 레벨의 경험치
        public int              TotalExp;                                   // 누적 경험치
        public int              RequiredLvUpExp;                            // 다음 레벨까지 필요한 경험치
        public int              RemainPoint;                                // 남은 포인트 - 콤보트리 좌표 재배치에 사용

        public e_ObjectSetType  eSetType;                                   // 캐릭터 셋 클래스 ( NPC, Boss 등 )

        public EquipStat        EquipStatInfo;                              // 전체 장비효과 합계

        public Equip[]          EquipItem = new Equip[8];                   // 장비 종류별 장비 배열
                                                                            // 인덱스 순서 : EquiptType 순서
                                                                            // 0 : Weapon, 1 : Head, 2 : Hand, 3 : Outfit, 4 : Pants, 5 : Shoes, 6 : Ring, 7 : Amulet

        public int              ActiveSetOption;                            // 이름 세트 옵션 적용
        /// <summary>
        /// Reset to 0 by CheckSetEffectCount and not read anywhere in this class.
        /// </summary>
        private int ActivePrefixSetIndex = 0;

        // 내가 장착중인 콤보
        public int[]            SlotComboIndex = new int[5];                // 장착한 콤보 인덱스
        /// <summary>
        /// Searched over all 11 entries by GetExSlotIndex and IsInUseExCombo.
        /// </summary>
        public int[]            SlotExComboIndex = new int[11];             // 장착한 확장 콤보 (11 : SpSkill)

        // 내가 장착중인 콤보의 단축키 정보
        public ComboTreeSlotInfo[]  refComboTreeSlot = new ComboTreeSlotInfo[5];
        
        // 현재 획득한 콤보
        public ComboTreeCharacter       CharComboTree = new ComboTreeCharacter();

        // 패시브스킬
        public Dictionary<int, PassiveSkill>    PassiveSkill = new Dictionary<int, PassiveSkill>();

        // 세트 효과 관련 데이터
        public int[]            SetCount = new int[3];                      // Idx 0: "창공", 1: "균형", 2: "대지"
        /// <summary>
        /// Max is the reset value written by CheckSetEffectCount and means that no prefix set
        /// currently meets its requirement.
        /// </summary>
        public e_SetItemPrefix  PrefixSetEffect = e_SetItemPrefix.Max;      // 세트 효과 발동 여부
        /// <summary>
        /// Keyed by a name-set option id from the item table; the value is how many grade-7
        /// equipped items carry that option.
        /// </summary>
        public Dictionary<int, int>    dicOptionSet = new Dictionary<int, int>();   // 적용중인 이름 세트 옵션 카운트
        /// <summary>
        /// Entry 0 holds the active prefix set's option and entry 1 holds the name set that last
        /// reached its requirement; null means none.
        /// </summary>
        public SetOptionInfo[]          SetOptionInfo = new SetOptionInfo[2];

        /// <summary>
        /// The passive dictionary is filled here, so every character starts with one PassiveSkill
        /// per passive type in the table.
        /// </summary>
        public BaseCharacterInfo()
        {
            InitPassiveList();
        }

        // 필요 경험치 갱신
        public void UpdateRequireLvUpExp()
        {
            // The formula always uses the coefficients from experience table row 1, whatever the
            // character.
            CharacterExpInfo ExpData = Singleton<TableManager>.Instance.GetCharacterExpInfo( 1 );

            // The power is truncated to int; for example, Level 10 with exponent 2 gives 100.
            int NextexpType = ( int )Mathf.Pow( ( float )Level, ( float )ExpData.iCharexptrial );
            NextexpType +=  ExpData.iCharexpvar1 * Level + ExpData.iCharexpvar2;                
            
            // Level / iCharexpvar4 is integer division, so iCharexpvar4 must be non-zero. Example:
            // Level 10, var1 5, var2 10, var3 2, var4 4 gives 100 + 60 + 2*10*2 = 200.
            NextexpType += ExpData.iCharexpvar3 * Level * ( Level / ExpData.iCharexpvar4 );
            

            // The var5/var6 term is added only from iCharexpcondition upward; iCharexpvar6 must
            // also be non-zero.
            if ( Level >= ExpData.iCharexpcondition )
            {
                NextexpType += ExpData.iCharexpvar5 * Level * ( Level / ExpData.iCharexpvar6 ); 
            }

            RequiredLvUpExp = NextexpType;
        }

        // 장착한 콤보의 슬롯 인덱스를 반환한다.
        public int GetSlotIndex( int ComboIndex )
        {
            // Slots that were never assigned hold 0, so searching for 0 returns the first such
            // slot.
            for(int i=0; i<5; ++i)
            {
                if( SlotComboIndex[i] == ComboIndex )
                {
                    return i;
                }
            }

            // -1 means the combo is not in any of the five main slots.
            return -1;
        }

        /// <summary>
        /// Same search as GetSlotIndex, but over the 11 extended slots; returns -1 when the combo
        /// is absent.
        /// </summary>
        public int GetExSlotIndex( int ComboIndex )
        {
            for ( int i = 0; i < 11; ++i )
            {
                if ( SlotExComboIndex[i] == ComboIndex )
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Reports the same thing as GetExSlotIndex(ComboIndex) != -1.
        /// </summary>
        public bool IsInUseExCombo( int ComboIndex )
        {
            for ( int i = 0; i < 11; ++i )
            {
                if ( SlotExComboIndex[i] == ComboIndex )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Linear search of the eight slots by item UID; empty slots are skipped, and null means no
        /// equipped piece has that UID.
        /// </summary>
        public Equip GetEquipment( string strUID )
        {
            for( int i = 0 ; i < 8 ; i ++ )
            {
                if( EquipItem[i] != null && EquipItem[i].strUID == strUID )
                {
                    return EquipItem[i];
                }
            }
            return null;
        }

        //그 자리를 만족하면 유니크처럼 넣고 빼고 바궈
        public void EquipSlot( int Slot, string strInvenUID )
        {
            // Slot is the equip-part index; it is converted to an item kind because the inventory
            // is looked up by kind and UID.
            CharInventory charInven = MyInventory.Instance.GetInventory( this.CharacterUID );
            int targetKind = ( int )ItemHelper.EquipPartToKind( ( e_EquipPartType )Slot );
            // The old piece is captured before the slot is overwritten so it can be returned to
            // the inventory below.
            Equip PreEquipItem = EquipItem[Slot];
            InvenItem inven = charInven.GetItem( targetKind, strInvenUID );

            // A non-equipable item leaves the slot, the inventory entry and the old piece as they
            // are.
            if (inven.BaseInfo.bEquipable)
            {
                if ( ( 0 <= Slot ) || ( Slot < 8 ) )
                {
                    // CalcTotalEquipStat runs right after the slot changes, so EquipStatInfo
                    // reflects the new piece before the battle info is refreshed.
                    EquipItem[Slot] = inven.BaseInfo as Equip;
                    EquipItem[Slot].ChangeLocation( e_ItemLocationType.Equip );
                    CalcTotalEquipStat();
                }
                else
                {
                    UI.Panel_Dialog.SetInfo( string.Empty, "Error_Invaild_Equip_Slot_Postion", true );
                }
            }

            if ( !inven.BaseInfo.bEquipable )
            {
                return;
            }

            // The new piece leaves the inventory only after it is placed in the slot, and the old
            // piece goes back afterwards; equipping into an empty slot returns nothing.
            charInven.RemoveItem( targetKind, strInvenUID );

            if ( PreEquipItem != null )
            {
                InvenItem changeItem = new InvenItem();
                PreEquipItem.ChangeLocation( e_ItemLocationType.Inventory );
                changeItem.BaseInfo = PreEquipItem;

                charInven.AddItem( changeItem );
            }

            // Set counts are rebuilt before UpdateBattleInfo so that the player is refreshed with
            // both the new stat totals and the new set state.
            CheckSetEffectCount();
            BattleObject player = MyCharacter.Instance.GetPlayer( ( int )this.CurrentPlayerType() );
            if ( player != null )
            {
                player.UpdateBattleInfo();
            }
            UI.EquipInven.UpdateInvenEquip( EquipItem[Slot] );
            // Only weapon and outfit changes need an extra visual update; other parts stop at the
            // inventory and UI refresh.
            switch ( EquipItem[Slot].EquipType )
            {
                case e_EquipPartType.Weapon:
                    if ( player != null )
                    {
                        player.ChangeWeapon(EquipItem[Slot].TableIndex, EquipItem[Slot].Grade);
                    }
                    break;

                case e_EquipPartType.Outfit:
                    // An outfit's item-table row gives a character table index, and the player
                    // model is switched to that index.
                    DBDefine.CommonItemInfo ItemInfoDB = TableManager.Instance.GetItemInfo( EquipItem[Slot].TableIndex );
                    if ( ItemInfoDB != null && player != null )
                    {
                        MyCharacter.Instance.EquipItemCharChange(
                            player.thisBaseCharInfo.CharacterUID,
                           ItemInfoDB.iCharTableIndex 
                           );
                    }
                    break;
            }            
        }

        /// <summary>
        /// Reads slot 0 (weapon); an empty slot gives zero attack and critical.
        /// </summary>
        public void GetWeaponStat( out WeaponStatInfo Stat )
        {
            int Index = 0;
            if( EquipItem[Index] != null )
            {
                EquipWeapon WeaponInfo = EquipItem[Index] as EquipWeapon;
                Stat = WeaponInfo.StatInfo;
            }
            else
            {
                Stat.UpperAtk = 0;
                Stat.LowerAtk = 0;
                Stat.Critical = 0;
            }
        }

        /// <summary>
        /// Reads slot 3 (outfit); an empty slot gives zero upper and lower defence.
        /// </summary>
        public void GetOutfitStat( out OutfitStatInfo Stat )
        {
            int Index = 3;
            if( EquipItem[Index] != null )
            {
                EquipOutfit OutfitInfo = EquipItem[3] as EquipOutfit;
                Stat = OutfitInfo.StatInfo;
            }
            else
            {
                Stat.UpperDef = 0;
                Stat.LowerDef = 0;
            }
        }

        /// <summary>
        /// Head and Hand are read as upper armor and Pants and Shoes as lower armor. The slot index
        /// is the part type's numeric value, which follows the EquipItem order.
        /// </summary>
        public void GetAmrorStat( e_EquipPartType ArmorType, out ArmorStatInfo Stat )
        {
            bool IsUpper = false;
            int Index = ( int )ArmorType;

            switch( ArmorType )
            {
                case e_EquipPartType.Head:
                case e_EquipPartType.Hand:
                    IsUpper = true;
                    break;

                case e_EquipPartType.Pants:
                case e_EquipPartType.Shoes:
                    IsUpper = false;
                    break;

                default:
                    Index = 0;
                    break;
            }

            if( EquipItem[Index] == null )
            {
                Stat.Def = 0;
                Stat.DefProb = 0;
                return;
            }

            if( IsUpper )
            {
                EquipArmorUpper UpperInfo = EquipItem[Index] as EquipArmorUpper;
                Stat = UpperInfo.StatInfo;
            }
            else
            {
                EquipArmorLower LowerInfo = EquipItem[Index] as EquipArmorLower;
                Stat = LowerInfo.StatInfo;
            }
        }        

        /// <summary>
        /// Reads slot 7 (amulet); an empty slot gives zero attack and double-critical.
        /// </summary>
        public void GetAmuletStat( out AmuletStatInfo Stat )
        {
            int Index = 7;

            if( EquipItem[Index] != null )
            {
                EquipAmulet AmuletInfo = EquipItem[7] as EquipAmulet;
                Stat = AmuletInfo.StatInfo;
            }
            else
            {
                Stat.UpperAtk = 0;
                Stat.LowerAtk = 0;
                Stat.DoubleCritical = 0;
            }
        }

        /// <summary>
        /// Reads slot 6 (ring); an empty slot gives zero HP and guard chances.
        /// </summary>
        public void GetRingStat( out RingStatInfo Stat )
        {
            int Index = 6;

            if( EquipItem[Index] != null )
            {
                EquipRing RingInfo = EquipItem[6] as EquipRing;
                Stat = RingInfo.StatInfo;
            }
            else
            {
                Stat.HP = 0;
                Stat.UpperDefProb = 0;
                Stat.LowerDefProb = 0;
            }
        }

        /// <summary>
        /// Takes the two digits above the last four of the table index; for example, 1023456 /
        /// 10000 = 102, and 102 % 100 = 2.
        /// </summary>
        public int GetChracterType()
        {
            return ( int )( ( TableIdx / 10000 ) % 100 );
        }
        /// <summary>
        /// Type 1 maps to Lexi, type 2 to Sherin, and any other value to Max.
        /// </summary>
        public e_PlayerType CurrentPlayerType()
        {
            switch(GetChracterType())
            {
                case 1:
                    return e_PlayerType.Lexi;
                case 2:
                    return e_PlayerType.Sherin;
                default:
                    return e_PlayerType.Max;
            }                       
        }

        // 장착한 장비로 부터 스탯 계산
        public void CalcTotalEquipStat()
        {
            // Every total is zeroed first because ItemHelper.CalcTotalEquipStat adds into the
            // struct; without the reset, each recalculation would stack on the previous one.
            EquipStatInfo.TotalUpAtk = 0;
            EquipStatInfo.TotalLoAtk = 0;
            EquipStatInfo.TotalUpDef = 0;
            EquipStatInfo.TotalLoDef = 0;
            EquipStatInfo.TotalHP = 0;
            EquipStatInfo.TotalUpGuard = 0;
            EquipStatInfo.TotalLoGuard = 0;
            EquipStatInfo.TotalCri = 0;
            EquipStatInfo.TotalDCri = 0;
            for ( int iSlotIndex = 0 ; iSlotIndex < 8 ; ++iSlotIndex )
            {
                if (EquipItem[iSlotIndex] != null)
                {
                    ItemHelper.CalcTotalEquipStat( EquipItem[iSlotIndex], ref EquipStatInfo );                        
                }

            }
        }

        // 현재 장착한 장비 수 계산
        public int GetEquipedCount()
        {
            // Counts the non-null entries among the eight slots, from 0 to 8.
            int iEquipedCount = 0;
            for( int iItemPart = 0 ; iItemPart < 8 ; ++iItemPart )
            {
                if( EquipItem[iItemPart] != null )
                {
                    ++iEquipedCount;
                }
            }
            return iEquipedCount;
        }

        // 의상 등급 체크
        public int EquipClothGrade()
        {
            // An empty outfit slot reports grade 1.
            int iRv = 0;
            if (EquipItem[3] != null)
            {
                iRv = EquipItem[3].Grade;
            }
            else
            {
                iRv = 1;
            }
            return iRv;
        }

        public int GetNameSetCount( int iSetOption )
        {
            // Returns 0 when no equipped item carries the option, because TryGetValue leaves the
            // out value at default.
            int iRv = 0;
            dicOptionSet.TryGetValue( iSetOption, out iRv );
            return iRv;
        }

        /// <summary>
        /// Rebuilds all set state from the currently equipped items. First it clears the counts and
        /// both active options, then scans the eight slots once for prefix sets and grade-7 name
        /// sets.
        /// </summary>
        public void CheckSetEffectCount()
        {
            // 초기화
            for ( int index = 0 ; index < 3 ; ++index )
            {
                SetCount[index] = 0;
            }
            dicOptionSet.Clear();
            PrefixSetEffect = e_SetItemPrefix.Max;
            ActivePrefixSetIndex = 0;
            SetOptionInfo[0] = null;
            // Before the name set is dropped, the passives it boosted have their option percentage
            // set back to 0. This undoes an earlier AddOptionValue so that recounting does not
            // stack bonuses.
            if ( SetOptionInfo[1] != null )
            {
                SetOptionInfo optInfo = SetOptionInfo[1];
                // Option kinds are packed from the start of the five entries, so the first 0 ends
                // the list.
                for ( int i = 0 ; i < 5 ; ++i )
                {
                    if ( optInfo.iSetOptionKind[i] != 0 )
                    {
                        PassiveSkillDefine.PassiveSkill skill;
                        if ( PassiveSkill.TryGetValue( optInfo.iSetOptionKind[i], out skill ) )
                        {
                            skill.SetOptionValue( 0 );
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                
            }
            SetOptionInfo[1] = null;

            // "창공", "균형", "대지" 세트 확인 (접두어)
            SetOptionInfo SetSky = Singleton<TableManager>.Instance.GetSetOption( 660000000 );
            SetOptionInfo SetBalance = Singleton<TableManager>.Instance.GetSetOption( 661000000 );
            SetOptionInfo SetEarth = Singleton<TableManager>.Instance.GetSetOption( 662000000 );
            for ( int index = 0, Max = 8 ; index < Max ; ++index )
            {
                if (EquipItem[index] == null)
                    continue;

                // The prefix comes from the table index divided by 10,000,000 using integer
                // division, and is compared with e_SetItemPrefix; for example, 123456789 gives 12.
                int iPrefixIndex = EquipItem[index].TableIndex / 10000000;

                switch ( (e_SetItemPrefix)iPrefixIndex )
                {
                    // 창공
                    case e_SetItemPrefix.Sky:
                        {
                            ++SetCount[0];
                            // If more than one prefix set meets its requirement, the one reached
                            // at the latest slot overwrites PrefixSetEffect and SetOptionInfo[0].
                            if ( SetCount[0] >= SetSky.iSetRequire )
                            {
                                PrefixSetEffect = e_SetItemPrefix.Sky;
                                SetOptionInfo[0] = SetSky;
                            }
                            break;
                        }
                    // 균형
                    case e_SetItemPrefix.Balanced:
                        {
                            ++SetCount[1];
                            if ( SetCount[1] >= SetBalance.iSetRequire )
                            {
                                PrefixSetEffect = e_SetItemPrefix.Balanced;
                                SetOptionInfo[0] = SetBalance;
                            }
                            break;
                        }
                    // 대지
                    case e_SetItemPrefix.Earth:
                        {
                            ++SetCount[2];
                            if ( SetCount[2] >= SetEarth.iSetRequire )
                            {
                                PrefixSetEffect = e_SetItemPrefix.Earth;
                                SetOptionInfo[0] = SetEarth;
                            }
                            break;
                        }
                }

                // 이름 세트 확인
                DBDefine.CommonItemInfo info = Singleton<TableManager>.Instance.GetItemInfo( EquipItem[index].TableIndex );
                // Only grade-7 items whose table row has a non-zero set option count toward name
                // sets.
                if ( EquipItem[index].Grade == 7 && info != null && info.iSetOption != 0 )
                {
                    SetOptionInfo optionInfo = Singleton<TableManager>.Instance.GetSetOption( info.iSetOption );
                    if ( optionInfo != null )
                    {
                        int iEquipCount = 0;
                        // The first matching item only records a count of 1; the requirement is
                        // checked only when an existing count is incremented, which happens from
                        // the second item onward.
                        if ( dicOptionSet.TryGetValue( info.iSetOption, out iEquipCount ) )
                        {
                            dicOptionSet[info.iSetOption] = ++iEquipCount;

                            // This fires once, when the count reaches the requirement, and adds
                            // the option values to the passives.
                            if ( iEquipCount == optionInfo.iSetRequire )
                            {
                                SetOptionInfo[1] = optionInfo;
                                Helper.LogFormat( "이름 세트 옵션 {0} 조건확인", info.iSetOption );
                                for ( int i = 0 ; i < 5 ; ++i )
                                {
                                    if ( optionInfo.iSetOptionKind[i] != 0 )
                                    {
                                        PassiveSkill passiveSkill;
                                        if ( PassiveSkill.TryGetValue( optionInfo.iSetOptionKind[i], out passiveSkill ) )
                                        {
                                            Helper.LogFormat("Passive{0}증가하기", optionInfo.iSetOptionKind[i]);
                                            passiveSkill.AddOptionValue( optionInfo.iSetOptionValue[i] );
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Initial count for an option id not yet seen in this recount.
                            dicOptionSet.Add( info.iSetOption, 1 );
                        }
                    }                    
                }
            }
            
            Helper.LogFormat( "창공:{0}", SetCount[0] );
            Helper.LogFormat( "균형:{0}", SetCount[1] );
            Helper.LogFormat( "대지:{0}", SetCount[2] );
        }

        // 패시브 버프
        public void InitPassiveList()
        {
            // Table entries are enumerated in key order, and the first entry of each passive type
            // creates its PassiveSkill; later entries of the same type are skipped.
            SortedDictionary<int, PassiveBuffInfo> PassiveBuffInfo = Singleton<TableManager>.Instance.GetPassiveInfo();
            if ( PassiveBuffInfo != null )
            {
                var Iter = PassiveBuffInfo.GetEnumerator();
                while ( Iter.MoveNext() )
                {
                    var Inst = Iter.Current;
                    int iKey = Inst.Key;
                    PassiveBuffInfo info = Inst.Value;

                    if ( PassiveSkill.ContainsKey( ( int )info.eType ) == false )
                    {
                        var Skill = new PassiveSkill( this );
                        Skill.iKind = (int)info.eType;
                        Skill.DBInfo = info;
                        // Update(false) computes values without touching a player object, which
                        // may not exist yet during construction.
                        Skill.Update( false );
                        PassiveSkill.Add( ( int )info.eType, Skill );
                    }
                }
            }
        }

        // 패시브 스킬 레벨업.
        public void LevelUpPassive( int iKind, float fRemainTime )
        {
            // An unknown kind is ignored.
            PassiveSkillDefine.PassiveSkill skill = null;
            PassiveSkill.TryGetValue( iKind, out skill );
            if ( skill != null )
            {
                // A remaining time above 0.1 seconds starts a timed upgrade; anything shorter
                // raises the level immediately through SetLevel.
                if ( fRemainTime > 0.1f )
                {
                    skill.StartLevelUp( fRemainTime );
                }
                else
                {
                    skill.SetLevel( skill.iLevel + 1 );
                }
            }
        }

        /// <summary>
        /// Applies a level reported from outside and resumes a running upgrade timer. The timer is
        /// restarted only when bUpdating is true and time remains.
        /// </summary>
        public void UpdatePassive( int iKind, int iLevel, float fRemainTime, bool bUpdating )
        {
            PassiveSkillDefine.PassiveSkill skill = null;
            PassiveSkill.TryGetValue( iKind, out skill );
            if ( skill != null )
            {
                skill.SetLevel( iLevel );
                // A positive time without the upgrading flag, or the flag without positive time,
                // is logged as inconsistent and otherwise left as is.
                if ( ( fRemainTime > 0 && bUpdating == false ) || ( fRemainTime <= 0 && bUpdating == true ) )
                {
                    Debug.LogWarningFormat( "데이터 확인 RemainTime:{0} 강화 중:{1}", fRemainTime, bUpdating.ToString() );
                }
                if ( bUpdating == true && fRemainTime > 0 )
                {
                    skill.StartLevelUp( fRemainTime );
                }
            }
        }

        // 여기는 내 캐릭터가 아닌, 타 길드원, 파티원, PVP 상대 캐릭터에 대한 처리
        public void SetOtherPassive( int iKind, int iLevel )
        {
            PassiveSkillDefine.PassiveSkill skill = null;
            PassiveSkill.TryGetValue( iKind, out skill );
            if ( skill != null )
            {
                // Sets the level without pushing stats to the local player or refreshing the
                // character UI.
                skill.SetLevel( iLevel, false, false );
            }
        }

    }

}
