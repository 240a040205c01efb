/*
 * Static helpers for item data: they decode flags and table keys from server item indexes, compute
 * an item's four stats and its power from DB factor tables, and derive buy, sell, reinforce and
 * upgrade costs and times from that power. They also map currencies, equip parts and slots, and
 * add an equip's option bonuses and totals into stat objects the caller passes in. CalcItemPow
 * chains the pieces: it runs CalcFirstStats once per stat with the caller's ranges, fetches the
 * stat factors through the TableManager singleton using GetStatVarIndex, and hands the stats to
 * the per-part power formula, whose result the price and cost functions take as Pow. The two
 * Have...Money checks read balances from the MyAccount singleton.
 */
using UnityEngine;

/// <summary>
/// Inherits Singleton&lt;ItemHelper&gt;, yet every member shown is static, so callers go through
/// the type name.
/// </summary>
public class ItemHelper : Singleton<ItemHelper>
{	
	public static int Divisor;

	/// <summary>
	/// Clears the last two decimal digits, which ParseIndex reads as flags, to get the table row
	/// index: 1400123 becomes 1400100. Integer division truncates toward zero, so a negative index
	/// keeps its sign.
	/// </summary>
	public static int GetTableIndex( int srvItemIndx )
	{
		return (srvItemIndx / 100)*100;
	}
	/// <summary>
	/// Reads the last two decimal digits of the server index as flags: the tens digit sets bLock
	/// and the units digit sets bPVPLock. For 1400110 the remainder is 10, giving first 1 and
	/// second 0, so the item is locked but not PVP-locked.
	/// </summary>
	public static void ParseIndex( ItemDefine.CommonItem ItemInfo , int svrIndx )
	{
		//1은 강화여부(잠금)
		//2는 PVP사용여부(PVP Lock)
		int secondIndx = svrIndx%100;
		int first = (secondIndx/10)%10;
		int second = secondIndx%10;
		// Convert.ToBoolean turns any nonzero int into true, so a digit above 1, or a negative
		// digit from a negative index, also sets the flag.
		ItemInfo.bLock = System.Convert.ToBoolean(first);
		ItemInfo.bPVPLock = System.Convert.ToBoolean(second);
	}
	/// <summary>
	/// Keeps only the digits from the ten-millions place up, which CalcItemPow uses as the
	/// stats-table key: 23456789 gives 20000000, and any index below 10000000 gives 0.
	/// </summary>
	public static int GetStatVarIndex( int iIndex )
	{
		//1400020 indx로 statindex 뽑아오기//7개0//7개 2
		int resultStatIndx = (iIndex/10000000)*10000000;
		return resultStatIndx;
	}
	/// <summary>
	/// Only acts when Item is an Equip or a subclass; any other item is left untouched. The four
	/// ranges are stored before CalcStat so that the recalculation sees them.
	/// </summary>
	public static void SetItem( ObjectDefine.BaseCharacterInfo CharInfo , ItemDefine.CommonItem Item , int StrRange , int DexRange , int DurRange , int LucRange )
	{	
		ItemDefine.Equip e = Item as ItemDefine.Equip;
		if( e != null )
		{
			e.StrRange = StrRange;
			e.DexRange = DexRange;
			e.DurRange = DurRange;
			e.LucRange = LucRange;
			e.CalcStat();
		}
	}
	//공식 적용 시킨스텟 계산
	public static int CalcFirstStats( DBDefine.BaseItemInfo DBInfo , DBDefine.ItemVarInfo VarInfo , int Grade , int Level , int StatType , int Range , bool bAddStat = true )
	{
		//기본 스텟 합
		int BaseStatSum = DBInfo.iStrBase + DBInfo.iDexBase + DBInfo.iDurBase + DBInfo.iLucBase;
		//등급 보정치(%로 표현되서 100나눠줌)
		float GradeCalcVar = VarInfo.iStatsCalcGradeVar*Grade*0.01f;

		//기본스텟에 따른 공식 나누기
		int BaseValue = 0;
		// A StatType outside 1 to 4 leaves BaseValue at 0, so the formula part comes out 0 and
		// only AddStat is returned.
		switch( StatType )
		{
		case 1:
			BaseValue = DBInfo.iStrBase;
			break;
		case 2:
			BaseValue = DBInfo.iDexBase;
			break;
		case 3:
			BaseValue = DBInfo.iDurBase;
			break;
		case 4:
			BaseValue = DBInfo.iLucBase;
			break;	
		}

		// With bAddStat false, the bonus from VarInfo.CalcAddStat is skipped and the result is the
		// formula value alone.
		int AddStat = bAddStat ? VarInfo.CalcAddStat(Grade , Level) : 0 ;

		//스텟상수
		float StatsCalcVar = VarInfo.iStatsCalcLvVar*(Level+VarInfo.iItemLvPlus*0.5f*Mathf.Pow(Grade-1,2))/(BaseStatSum*100f);
	
		// The stat is floor((1 + Range/100) * GradeCalcVar * (k*Base^2 + Base)), where k grows
		// with Level plus a term in (Grade-1)^2 and shrinks as the item's total base stats grow.
		// Example: all four bases 10 (sum 40), iStatsCalcGradeVar 100, Grade 1, iStatsCalcLvVar
		// 40, Level 1: GradeCalcVar is 1, k = 40*1/4000 = 0.01, k*Base^2 = 1, and with Range 0 the
		// result is 1*1*(1+10) = 11 before AddStat.
		float ValueOfSqrt = StatsCalcVar*Mathf.Pow(BaseValue,2);
		//공식으로 얻어온 스텟치
		float Result = (1+Range*0.01f)*GradeCalcVar*(ValueOfSqrt+BaseValue);

		// Only the formula part is floored; AddStat is added as a whole number afterwards, so a
		// Result of 13.2 with AddStat 3 returns 16.
		return Mathf.FloorToInt(Result) + AddStat;
	}
	//파워 계산 스텟계산 숫자치로 하는게아니라 등급*스텟치로 강화 했을 시 보정치 필요//최대수치로만 계산?
	public static float CalcWeaponPow( DBDefine.ItemVarInfo ItemVar , DBDefine.StatsVarInfo StatVar , int Str , int Dex , int Luc )
	{
		// Attack power takes Str*Dex scaled by the up and down factors, floors each product before
		// summing, then multiplies by 1 plus the Luc-based critical and double-critical ratios and
		// by fAtkTransVar. Example: fAtkUpvar 0.5, Str 3, Dex 5 floors 7.5 to 7 for the upper
		// part. Dex plays no part in the crit factor.
		float UpPowRatio = Mathf.Floor( StatVar.fAtkUpvar*Str*Dex );
		float DownPowRatio = Mathf.Floor( StatVar.fAtkDownvar*Str*Dex );
		float CriRatio = Luc*StatVar.fCrivar;
		float DcriRatio = Luc*StatVar.fDcrivar;
		//최종 공격력//이제 반올림하지 말자//2013/07/04
		float PowValue = ItemVar.fAtkTransVar*(UpPowRatio+DownPowRatio)*(1+CriRatio+DcriRatio);
		
		return PowValue;
	}
	/// <summary>
	/// Amulets share the weapon formula exactly, so any change to CalcWeaponPow changes amulet
	/// power too.
	/// </summary>
	public static float CalcAmuletPow( DBDefine.ItemVarInfo ItemVar , DBDefine.StatsVarInfo StatVar , int Str , int Dex , int Luc )
	{
		return CalcWeaponPow( ItemVar , StatVar , Str , Dex , Luc );
	}
	/// <summary>
	/// Defense power mirrors the weapon formula, with Dur*Luc as the floored base product,
	/// (Dex+Luc) driving the evasion ratios, and fDefTransVar as the scale. Example: fDefUpvar
	/// 0.25, Dur 3, Luc 5 floors 3.75 to 3.
	/// </summary>
	public static float CalcArmorUpperPow( DBDefine.ItemVarInfo ItemVar , DBDefine.StatsVarInfo StatVar , int Dur , int Dex , int Luc )
	{
		float UpPowRatio = Mathf.Floor( StatVar.fDefUpvar*Dur*Luc );
		float DownPowRatio = Mathf.Floor( StatVar.fDefDownvar*Dur*Luc );
		float upCriRatio = (Dex+Luc)*StatVar.fEvaupvar;
		float downCriRatio = (Dex+Luc)*StatVar.fEvadnvar;
		//최종 방어력//이제 반올림하지 말자//2013/07/04
		float PowValue = (UpPowRatio+DownPowRatio)*(1+upCriRatio+downCriRatio)*ItemVar.fDefTransVar;

		return PowValue;
	}
	/// <summary>
	/// Lower armor and outfits (next method) both reuse the upper-armor formula, so the three parts
	/// differ only through their table factors.
	/// </summary>
	public static float CalcArmorLowerPow( DBDefine.ItemVarInfo ItemVar , DBDefine.StatsVarInfo StatVar , int Dur , int Dex , int Luc )
	{
		return CalcArmorUpperPow( ItemVar , StatVar , Dur , Dex , Luc );
	}				
	/// <summary>
	/// Same formula and result as CalcArmorUpperPow for the same inputs.
	/// </summary>
	public static float CalcOutfitPow( DBDefine.ItemVarInfo ItemVar , DBDefine.StatsVarInfo StatVar , int Dur , int Dex , int Luc )
	{
		return CalcArmorUpperPow( ItemVar , StatVar , Dur , Dex , Luc );
	}	
	/// <summary>
	/// Health power is floor(fHpvar2*Str*Dur) times fHpTransVar; Dex and Luc play no part.
	/// CalcItemPow also uses this formula for Etc and ExCombo items.
	/// </summary>
	public static float CalcRingPow( DBDefine.ItemVarInfo ItemVar , DBDefine.StatsVarInfo StatVar , int Str , int Dur )
	{
		float HpRatio = Mathf.Floor( StatVar.fHpvar2*Str*Dur );
		//이제 반올림하지 말자//2013/07/04
		float PowValue = HpRatio*ItemVar.fHpTransVar;
		
		return PowValue;
	}
	//DB상에 저장된 값으로 돈종류 찾기
	public static ItemDefine.e_MoneyType GetMoneyType( int DBCurrency )
	{
		// DB code 0 and any unknown code both map to Max, which the price functions treat as
		// having no usable currency.
		switch( DBCurrency )
		{
		case 0:
			return ItemDefine.e_MoneyType.Max;
		case 1:
			return ItemDefine.e_MoneyType.Gold;
		case 2:
			return ItemDefine.e_MoneyType.PsyPowder;
		case 3:
			return ItemDefine.e_MoneyType.PsyEssence;
		case 4:
			return ItemDefine.e_MoneyType.Diamond;
		case 5:
			return ItemDefine.e_MoneyType.Currency;
		default:
			return ItemDefine.e_MoneyType.Max;
		}
	}
	public static int GetDBCurrency( ItemDefine.e_MoneyType MoneyType )
	{
		// Inverse of GetMoneyType for codes 0 to 5. Max and any unlisted value both give 0, so
		// code 0 round-trips through Max back to 0.
		switch( MoneyType )
		{
		case ItemDefine.e_MoneyType.Max:
			return 0;
		case ItemDefine.e_MoneyType.Gold:
			return 1;
		case ItemDefine.e_MoneyType.PsyPowder:
			return 2;
		case ItemDefine.e_MoneyType.PsyEssence:
			return 3;
		case ItemDefine.e_MoneyType.Diamond:
			return 4;
		case ItemDefine.e_MoneyType.Currency:
			return 5;
		default:
			return 0;
		}	
	}	
	//돈 종류로 이미지 이름 찾아오기
	public static string GetMoneyIconName( ItemDefine.e_MoneyType eMoneyType )
	{
		// Currency and any type without a case return an empty string, so no icon name is given
		// for them.
		switch(eMoneyType)
		{
		case ItemDefine.e_MoneyType.Gold:
			return "Iocn_gold_normal";
		case ItemDefine.e_MoneyType.PsyPowder:
			return "Iocn_powder_normal";
		case ItemDefine.e_MoneyType.PsyEssence:
			return "iocn_essence_normal";
		case ItemDefine.e_MoneyType.Diamond:
			return "Iocn_cristal_normal";
		case ItemDefine.e_MoneyType.Currency:
			return string.Empty;	//무료마크 안붙임
		default:
			return string.Empty;
		}
	}
	//TotalEquipStat계산
	public static void CalcTotalEquipStat( ItemDefine.Equip EquipItem , ref ItemDefine.EquipStat StatInfo )
	{
		// Adds this item's values to running totals and never resets them, so StatInfo should
		// start from zero if it is to hold only the parts summed. The cast must match the part:
		// Head and Hand are read as upper armor, and Pants and Shoes as lower armor. A part not
		// listed adds nothing.
		switch( EquipItem.EquipType )
		{
		case ItemDefine.e_EquipPartType.Weapon:
			ItemDefine.EquipWeapon Weapon = EquipItem as ItemDefine.EquipWeapon;
			StatInfo.TotalUpAtk += Weapon.StatInfo.UpperAtk;
			StatInfo.TotalLoAtk += Weapon.StatInfo.LowerAtk;
			break;
		case ItemDefine.e_EquipPartType.Head:
		case ItemDefine.e_EquipPartType.Hand:
			ItemDefine.EquipArmorUpper ArmorUp = EquipItem as ItemDefine.EquipArmorUpper;
			StatInfo.TotalUpDef += ArmorUp.StatInfo.Def;
			StatInfo.TotalUpGuard += ArmorUp.StatInfo.DefProb;
			break;
		case ItemDefine.e_EquipPartType.Outfit:
			ItemDefine.EquipOutfit Outfit = EquipItem as ItemDefine.EquipOutfit;
			StatInfo.TotalUpDef += Outfit.StatInfo.UpperDef;
			StatInfo.TotalLoDef += Outfit.StatInfo.LowerDef;
			break;
		case ItemDefine.e_EquipPartType.Pants:
		case ItemDefine.e_EquipPartType.Shoes:
			ItemDefine.EquipArmorLower ArmorLow = EquipItem as ItemDefine.EquipArmorLower;
			StatInfo.TotalLoDef += ArmorLow.StatInfo.Def;
			StatInfo.TotalLoGuard += ArmorLow.StatInfo.DefProb;
			break;
		case ItemDefine.e_EquipPartType.Amulet:
			ItemDefine.EquipAmulet Amulet = EquipItem as ItemDefine.EquipAmulet;
			StatInfo.TotalUpAtk += Amulet.StatInfo.UpperAtk;
			StatInfo.TotalLoAtk += Amulet.StatInfo.LowerAtk;
			StatInfo.TotalDCri += Amulet.StatInfo.DoubleCritical;
			break;
		case ItemDefine.e_EquipPartType.Ring:
			ItemDefine.EquipRing Ring = EquipItem as ItemDefine.EquipRing;
			StatInfo.TotalHP += Ring.StatInfo.HP;
			StatInfo.TotalUpGuard += Ring.StatInfo.UpperDefProb;
			StatInfo.TotalLoGuard += Ring.StatInfo.LowerDefProb;
			break;
		}
	}
	//파워계산
	public static float CalcItemPow( DBDefine.BaseItemInfo DBInfo , DBDefine.ItemVarInfo ItemVar , int[] aRange , int Grade = 0 , int Level = 1, bool bAddStat = true)
	{
		// A Grade of 0 or less falls back to the DB grade, so the default argument computes power
		// at the item's base grade.
		int CalcGrade = Grade;
		//Grade가 0이하면 Grade를 디비에서 셋팅(NPC용)
		if( Grade <= 0 )
		{
			CalcGrade = DBInfo.iGrade;
		}
		
		//인벤토리에서 강화 되었을 때
		int Str = CalcFirstStats( DBInfo , ItemVar , CalcGrade , Level , 1 , aRange[0] , bAddStat);
		// aRange needs at least four entries, read as percent adjustments in Str, Dex, Dur, Luc
		// order. All four stats are computed even when the chosen formula uses only two of them.
		int Dex = CalcFirstStats( DBInfo , ItemVar , CalcGrade , Level , 2 , aRange[1] , bAddStat);
		int Dur = CalcFirstStats( DBInfo , ItemVar , CalcGrade , Level , 3 , aRange[2] , bAddStat);
		int Luc = CalcFirstStats( DBInfo , ItemVar , CalcGrade , Level , 4 , aRange[3] , bAddStat);

		float ResultPow = 0;
		DBDefine.StatsVarInfo StatVar = Singleton<TableManager>.Instance.GetStatsInfo(GetStatVarIndex(DBInfo.iIndex));
		
		// Kinds not listed, and an armor or accessory iType outside the inner cases, leave the
		// power at 0.
		switch( DBInfo.iKind )
		{
		case (int)ItemDefine.e_ItemKind.Weapon:
			//아이템 파워 공식으로 나온 값(아이템 파워)
			ResultPow = CalcWeaponPow( ItemVar , StatVar , Str , Dex , Luc );	
			break;
		case (int)ItemDefine.e_ItemKind.Armor:
			// Armor types 1 to 3 use the upper formula and types 4 and 5 the lower one. Because
			// the lower formula calls the upper one, all five types get the same math.
			switch( DBInfo.iType )
			{
			case 1:
			case 2:
				ResultPow = CalcArmorUpperPow( ItemVar , StatVar , Dur , Dex , Luc );		
				break;
			case 3:
				ResultPow = CalcArmorUpperPow( ItemVar , StatVar , Dur , Dex , Luc );		
				break;
			case 4:
			case 5:
				ResultPow = CalcArmorLowerPow( ItemVar , StatVar , Dur , Dex , Luc );					
				break;
			}
			break;
		case (int)ItemDefine.e_ItemKind.Accessory:
			switch( DBInfo.iType )
			{
			case 1: //아뮬렛
				ResultPow = CalcAmuletPow( ItemVar , StatVar , Str , Dex , Luc );		
				break;
			case 2://반지
				//아이템 파워 공식으로 나온 값(아이템 파워)
				ResultPow = CalcRingPow( ItemVar , StatVar , Str , Dur );	
				break;
			}
			break;
		case (int)ItemDefine.e_ItemKind.Etc:
		case (int)ItemDefine.e_ItemKind.ExCombo:
			//아이템 파워 공식으로 나온 값(아이템 파워)
			ResultPow = CalcRingPow( ItemVar , StatVar , Str , Dur );	
			break;
		}
		return ResultPow;
	}
	//구매가격
	public static int CalcBuyPrice( DBDefine.BaseItemInfo DBInfo , DBDefine.ItemVarInfo ItemVar , float Pow )
	{
		// These defaults hold when the buy currency maps to Max: a factor of 0 makes the price 0,
		// so the result is then just 0.
		float CalcVarOfMoneyType = 0;
		int CalcMoneyCutVar = 1; //단가 절삭 변수
		int CalcBaseVar = 0; //기본 가격 더하기
		
		//돈종류에 따른 셋팅 공식에 넣을 변수 셋팅
		switch( GetMoneyType( DBInfo.iBuyCurrency ) )
		{
		case ItemDefine.e_MoneyType.Gold:
			CalcVarOfMoneyType = ItemVar.fGoldCalcVar;
			CalcMoneyCutVar = ItemVar.iGoldCutVar;
			CalcBaseVar = ItemVar.iGoldBaseVar;
			break;
		case ItemDefine.e_MoneyType.PsyPowder:
			CalcVarOfMoneyType = ItemVar.fPowderCalcVar;
			CalcMoneyCutVar = ItemVar.iPowderCutVar;
			CalcBaseVar = ItemVar.iPowderBaseVar;
			break;
		case ItemDefine.e_MoneyType.PsyEssence:
			CalcVarOfMoneyType = ItemVar.fEssenceCalcVar;
			CalcMoneyCutVar = ItemVar.iEssenceCutVar;
			CalcBaseVar = ItemVar.iEssenceBaseVar;
			break;
		case ItemDefine.e_MoneyType.Diamond:
		// Diamond and Currency share the crystal factors.
		case ItemDefine.e_MoneyType.Currency:
			CalcVarOfMoneyType = ItemVar.fCrystalCalcVar;
			CalcMoneyCutVar = ItemVar.iCrystalCutVar;
			CalcBaseVar = ItemVar.iCrystalBaseVar;
			break;
		}
	
		//결과 구매 가격
		//가격계산 변수(아이템DB 구매변수)에 증가 변수 곱해 계산
		float ResultPrice = Pow*ItemVar.fBuyCalcVar*CalcVarOfMoneyType*Mathf.Pow(DBInfo.iGrade,ItemVar.fBuyGradeVar)/Mathf.Pow( 10 , CalcMoneyCutVar );	//Ex Pow/PowgradeVar
		
		// Dividing by 10^cut, flooring and multiplying back rounds the price down to a multiple of
		// 10^cut before the base is added. Example: raw 12345 with cut 2 gives floor(123.45) =
		// 123, then 12300 plus the base. The grade in the formula is the DB grade, not a
		// reinforced one.
		return( Mathf.FloorToInt(ResultPrice)*(int)Mathf.Pow( 10 , CalcMoneyCutVar) + CalcBaseVar );
	}
	
	//판매가격
	public static int CalcSellPrice( DBDefine.CommonItemInfo DBInfo , DBDefine.ItemVarInfo ItemVar , int Level , float Pow )
	{
		float CalcVarOfMoneyType = 0;
		//돈종류에 따른 셋팅 공식에 넣을 변수 셋팅
		switch( GetMoneyType( DBInfo.iSellCurrency ) )
		{
		case ItemDefine.e_MoneyType.Gold:
			CalcVarOfMoneyType = ItemVar.fGoldCalcVar;
			break;
		case ItemDefine.e_MoneyType.PsyPowder:
			CalcVarOfMoneyType = ItemVar.fPowderCalcVar;
			break;
		case ItemDefine.e_MoneyType.PsyEssence:
			CalcVarOfMoneyType = ItemVar.fEssenceCalcVar;
			break;
		case ItemDefine.e_MoneyType.Diamond:
			CalcVarOfMoneyType = ItemVar.fCrystalCalcVar;
			break;
		// Max means no sell currency, so the method returns 0 at once. Currency has no case, so
		// its factor stays 0 and the minimum of 2 below applies.
		case ItemDefine.e_MoneyType.Max:	//판매가격 에러
			return 0;
		}
		
		//결과 판매 가격
		//가격계산 변수(DB상 판매변수)에 증가 변수 곱해 계산
		float ResultPrice = Pow*ItemVar.fSellCalcVar*CalcVarOfMoneyType*Level*Mathf.Pow(DBInfo.iGrade,ItemVar.fSellGradeVar)*0.1f;

		// Multiplying by 0.1, flooring and multiplying by 10 rounds down to a multiple of ten,
		// with 2 as the lowest result: raw 1234 gives 1230, and any raw value under 10 gives 2.
		int TempResultPrice = Mathf.Max( 2 , Mathf.FloorToInt(ResultPrice)*10 );

		return TempResultPrice; 
	}
	
	//강화재화
	public static int CalcReinforceGold( DBDefine.ItemVarInfo ItemVar , int Level , int Grade , float Pow )
	{
		// Rounded down to a multiple of ten the same way as the sell price: raw 987 becomes 980.
		// Level and Grade are multiplied in, so Level 0, or Grade 0 with a positive exponent,
		// costs nothing.
		float ResultPrice = Pow*ItemVar.fReinforceCalcVar*ItemVar.fGoldCalcVar*Level*Mathf.Pow(Grade,ItemVar.fReinforceGradeVar)/10;
		int TempResultPrice = Mathf.FloorToInt(ResultPrice)*10;
		return TempResultPrice;
	}
	public static int CalcReinforcePowder( DBDefine.ItemVarInfo ItemVar , int Level , int Grade , float Pow )
	{
		// Powder cost uses the same product as gold but with the powder factor, floored to a whole
		// unit without rounding to ten.
		float ResultPowder = Pow*ItemVar.fReinforceCalcVar*ItemVar.fPowderCalcVar*Level*Mathf.Pow(Grade,ItemVar.fReinforceGradeVar);
		int RestltTempPowder = Mathf.FloorToInt(ResultPowder);
		return RestltTempPowder;
	}
	//강화 소요시간
	public static int CalcReinforceReqTime( DBDefine.ItemVarInfo ItemVar , int Level , int Grade , float Pow )
	{
		// This is the same product as CalcReinforceReqTimef, floored; the two copies have to be
		// kept in step whenever the formula changes.
		float ResultTime = Pow*ItemVar.fReinforceCalcVar*ItemVar.fTimeCalcVar*Level*Mathf.Pow(Grade,ItemVar.fReinforceGradeVar);
		int ResultTimeTemp = Mathf.FloorToInt(ResultTime);
		return ResultTimeTemp;
	}
	public static float CalcReinforceReqTimef( DBDefine.ItemVarInfo ItemVar , int Level , int Grade , float Pow )
	{
		float ResultTime = Pow*ItemVar.fReinforceCalcVar*ItemVar.fTimeCalcVar*Level*Mathf.Pow(Grade,ItemVar.fReinforceGradeVar);
		return ResultTime;
	}
	//진화 소모금액
	public static int CalcUpgradeMoney( DBDefine.ItemVarInfo ItemVar , ItemDefine.e_MoneyType MoenyType , int Level , int Grade , float Pow )
	{
		float ResultPrice = 0;
		float CalcVarOfMoneyType = 0;
		// Gold returns at once, rounded down to a multiple of ten. Powder and essence fall through
		// to a plain floor, and any other type keeps a factor of 0 and costs 0.
		switch( MoenyType )
		{
		case ItemDefine.e_MoneyType.Gold:
			CalcVarOfMoneyType = ItemVar.fGoldCalcVar;
			ResultPrice = Pow*ItemVar.fUpgradeCalcVar*CalcVarOfMoneyType*Level*Mathf.Pow(Grade,ItemVar.fUpgradeVar)*0.1f;
			return Mathf.FloorToInt(ResultPrice)*10;
		case ItemDefine.e_MoneyType.PsyPowder:
			CalcVarOfMoneyType = ItemVar.fPowderCalcVar;
			break;
		case ItemDefine.e_MoneyType.PsyEssence:
			CalcVarOfMoneyType = ItemVar.fEssenceCalcVar;
			break;
		}
		
		ResultPrice = Pow*ItemVar.fUpgradeCalcVar*CalcVarOfMoneyType*Level*Mathf.Pow(Grade,ItemVar.fUpgradeVar);
			
		return Mathf.FloorToInt(ResultPrice);
	}
	//진화 소요 시간 초
	public static float CalcUpgradeReqTimef( DBDefine.ItemVarInfo ItemVar , int Level , int Grade , float Pow )
	{
		float ResultTime = Pow*ItemVar.fUpgradeCalcVar*ItemVar.fTimeCalcVar*Level*Mathf.Pow(Grade,ItemVar.fUpgradeVar);
		return ResultTime;
	}
	public static int CalcUpgradeReqTime( DBDefine.ItemVarInfo ItemVar , int Level , int Grade , float Pow )
	{
		// Floors the exact time from CalcUpgradeReqTimef, so the two results differ only by the
		// fraction.
		float ResultTime = CalcUpgradeReqTimef( ItemVar , Level , Grade , Pow );
		int ResultTimeTemp = Mathf.FloorToInt(ResultTime);
	
		return ResultTimeTemp;
	}
	//파츠에 따른 다른 인벤안에 있는 아이템Type
	public static ItemDefine.e_ItemKind EquipPartToKind( ItemDefine.e_EquipPartType PartType )
	{
		// Every armor part maps to Armor, and Ring and Amulet map to Accessory; any part without a
		// case falls back to Etc.
		switch( PartType )
		{
		case ItemDefine.e_EquipPartType.Weapon:
			return ItemDefine.e_ItemKind.Weapon;
		case ItemDefine.e_EquipPartType.Head:
		case ItemDefine.e_EquipPartType.Hand:
		case ItemDefine.e_EquipPartType.Outfit:
		case ItemDefine.e_EquipPartType.Pants:
		case ItemDefine.e_EquipPartType.Shoes:
			return ItemDefine.e_ItemKind.Armor;
		case ItemDefine.e_EquipPartType.Ring:
		case ItemDefine.e_EquipPartType.Amulet:
			return ItemDefine.e_ItemKind.Accessory;
		}
		return ItemDefine.e_ItemKind.Etc;
	}
	public static bool CheckIndex( int Slot , int ItemKind , int ItemType )
	{
		bool bResult = false;
		
		// Slot 0 accepts any type of kind 1, slots 1 to 5 accept kind 2 only when the type equals
		// the slot number, and slots 6 and 7 accept kind 3 types 1 and 2. Any other slot returns
		// false. Example: slot 4, kind 2, type 4 is true; slot 4, kind 2, type 5 is false.
		switch( Slot )
		{
		case 0:
			if( ItemKind == 1 )
			{
				bResult = true;
			}
			break;
		case 1:
			if( ItemKind == 2 && ItemType == 1 )
			{
				bResult = true;
			}
			break;
		case 2:
			if( ItemKind == 2 && ItemType == 2 )
			{
				bResult = true;
			}
			break;
		case 3:
			if( ItemKind == 2 && ItemType == 3 )
			{
				bResult = true;
			}
			break;
		case 4:
			if( ItemKind == 2 && ItemType == 4 )
			{
				bResult = true;
			}
			break;
		case 5:
			if( ItemKind == 2 && ItemType == 5 )
			{
				bResult = true;
			}
			break;
		case 6:
			if( ItemKind == 3 && ItemType == 1 )
			{
				bResult = true;
			}
			break;
		case 7:
			if( ItemKind == 3 && ItemType == 2 )
			{
				bResult = true;
			}
			break;		
		}
		
		return bResult;
	}
	
	public static int	GetItemKindSlot(int itemKind)
	{
		// Turns a 1-based kind into a 0-based slot: kind 1 gives 0, and kind 0 gives -1.
		return itemKind - 1;
	}
	
	//강화가능여부
	public static bool HaveReinforceMoney( ItemDefine.Equip EquipItem )
	{
		// Both the gold and the powder requirements must be covered, and a balance equal to a
		// requirement is enough.
		if( EquipItem.ReqReinforceGold <= Singleton<MyAccount>.Instance.Money_Gold && EquipItem.ReqReinforcePowder <= Singleton<MyAccount>.Instance.Money_Powder )
		{
			return true;
		}
		return false;
	}
	//진화가능여부
	public static bool HaveUpgradeMoney( ItemDefine.Equip EquipItem )
	{
		// Same test as HaveReinforceMoney, using the upgrade requirements.
		if( EquipItem.ReqUpgradeGold <= Singleton<MyAccount>.Instance.Money_Gold && EquipItem.ReqUpgradePowder <= Singleton<MyAccount>.Instance.Money_Powder )
		{
			return true;
		}
		return false;
	}
	//아이템 옵션 문자열생성//(텍스트 포맷에 %넣어야지 옵션치에 따라 다르게)
	public static string GetItemOptionString( ItemDefine.Equip EquipItem , int ixOption )
	{
		// ixOption must be a valid index into Options; the option's type chooses both the value
		// format and the UI string key.
		int itemType = EquipItem.Option.DBInfo.Options[ixOption].iType;
		string PercentValue = string.Empty;
		switch( (ItemDefine.e_ItemOptionType)itemType )
		{
		case ItemDefine.e_ItemOptionType.None:
			return string.Empty;
		case ItemDefine.e_ItemOptionType.UpLoAtk_Percent:
		case ItemDefine.e_ItemOptionType.UpperAtk_Percent:
		case ItemDefine.e_ItemOptionType.LowerAtk_Percent:
		case ItemDefine.e_ItemOptionType.HP_Percent:
		case ItemDefine.e_ItemOptionType.UpLoDef_Percent:
		case ItemDefine.e_ItemOptionType.UpperDef_Percent:
		case ItemDefine.e_ItemOptionType.LowerDef_Percent:
		case ItemDefine.e_ItemOptionType.UpLoGuardProb_Percent:
		case ItemDefine.e_ItemOptionType.UpperGuardProb_Percent:
		case ItemDefine.e_ItemOptionType.LowerGuardProb_Percent:
		case ItemDefine.e_ItemOptionType.CriticalProb:
		case ItemDefine.e_ItemOptionType.DoubleCriticalProb:
			// The "0.0%" format multiplies by 100, so an fValue of 0.05 shows as 5.0%.
			PercentValue = EquipItem.Option.DBInfo.Options[ixOption].fValue.ToString("0.0%");
			break;
		default:
			PercentValue = EquipItem.Option.DBInfo.Options[ixOption].fValue.ToString();
			break;
		}
		// The key is "ItemOption_" plus the type as two digits, so type 7 gives ItemOption_07. Its
		// UI text is passed with the formatted value to Helper.GetAppendString.
		return Helper.GetAppendString(Helper.GetUIString(Helper.GetAppendString("ItemOption_{0}",itemType.ToString("00"))),PercentValue );
	}

	//옵션 스텟 계산//파츠별로
	public static void CalcWeaponOption( ItemDefine.EquipWeapon Weapon , ItemDefine.WeaponStatInfo StatInfo , int Grade )
	{	
		// Without option data, the stats are left as already computed.
		if( Weapon.Option.DBInfo == null ) return;
		
		// Walks the five option slots in order and skips a slot whose required grade is above
		// Grade. A required grade of 0 or a None type ends the walk, so no later slot is applied.
		// Percent options multiply the value built up so far, so they compound: UpperAtk 100 with
		// two 0.1 options becomes 110, then 121.
		for( int i = 0 ; i < 5 ; ++i )
		{
			if( Weapon.Option.DBInfo.iGrade[i] <= Grade )
			{
				if( Weapon.Option.DBInfo.iGrade[i] == 0 )
				{
					return;
				}
				switch((ItemDefine.e_ItemOptionType)Weapon.Option.DBInfo.Options[i].iType )
				{
				case ItemDefine.e_ItemOptionType.UpLoAtk_Percent:
					StatInfo.UpperAtk += (ulong)Mathf.Floor(StatInfo.UpperAtk*Weapon.Option.DBInfo.Options[i].fValue);
					StatInfo.LowerAtk += (ulong)Mathf.Floor(StatInfo.LowerAtk*Weapon.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpLoAtk_Const:
					StatInfo.UpperAtk += (ulong)Mathf.Floor(Weapon.Option.DBInfo.Options[i].fValue);
					StatInfo.LowerAtk += (ulong)Mathf.Floor(Weapon.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpperAtk_Percent:
					StatInfo.UpperAtk += (ulong)Mathf.Floor(StatInfo.UpperAtk*Weapon.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpperAtk_Const:
					StatInfo.UpperAtk += (ulong)Mathf.Floor(Weapon.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.LowerAtk_Percent:
					StatInfo.LowerAtk += (ulong)Mathf.Floor(StatInfo.LowerAtk*Weapon.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.LowerAtk_Const:
					StatInfo.LowerAtk += (ulong)Mathf.Floor(Weapon.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.CriticalProb:
					// Critical gets the raw fraction added, without flooring.
					StatInfo.Critical += Weapon.Option.DBInfo.Options[i].fValue;
					break;
				case ItemDefine.e_ItemOptionType.None:
					return;			
				}
			}
		}
	}
	/// <summary>
	/// Uses CalcWeaponOption's skip rule and its stop on a required grade of 0, but does not stop
	/// on None. Only the three upper-defense types change StatInfo; every other type is ignored.
	/// </summary>
	public static void CalcArmorUpperOption( ItemDefine.EquipArmorUpper ArmorUp , ItemDefine.ArmorStatInfo StatInfo , int Grade )
	{
		if( ArmorUp.Option.DBInfo != null )
		{
			for( int i = 0 ; i < 5 ; ++i )
			{
				if( ArmorUp.Option.DBInfo.iGrade[i] <= Grade )
				{
					if( ArmorUp.Option.DBInfo.iGrade[i] == 0 )
					{
						return;
					}
					switch((ItemDefine.e_ItemOptionType)ArmorUp.Option.DBInfo.Options[i].iType )
					{
					case ItemDefine.e_ItemOptionType.UpperDef_Percent:
						StatInfo.Def += (ulong)Mathf.FloorToInt(StatInfo.Def*ArmorUp.Option.DBInfo.Options[i].fValue);
						break;
					case ItemDefine.e_ItemOptionType.UpperDef_Const:
						StatInfo.Def += (ulong)Mathf.FloorToInt(ArmorUp.Option.DBInfo.Options[i].fValue);
						break;
					case ItemDefine.e_ItemOptionType.UpperGuardProb_Percent:
						// DefProb gets the raw option value added, not a share of its current
						// value.
						StatInfo.DefProb += ArmorUp.Option.DBInfo.Options[i].fValue;
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Same rules as CalcArmorUpperOption, applied to the lower-defense types.
	/// </summary>
	public static void CalcArmorLowerOption( ItemDefine.EquipArmorLower ArmorLow , ItemDefine.ArmorStatInfo StatInfo , int Grade )
	{
		if( ArmorLow.Option.DBInfo != null )
		{
			for( int i = 0 ; i < 5 ; ++i )
			{
				if( ArmorLow.Option.DBInfo.iGrade[i] <= Grade )
				{
					if( ArmorLow.Option.DBInfo.iGrade[i] == 0 )
					{
						return;
					}
					switch((ItemDefine.e_ItemOptionType)ArmorLow.Option.DBInfo.Options[i].iType )
					{
					case ItemDefine.e_ItemOptionType.LowerDef_Percent:
						StatInfo.Def += (ulong)Mathf.Floor(StatInfo.Def*ArmorLow.Option.DBInfo.Options[i].fValue);
						break;
					case ItemDefine.e_ItemOptionType.LowerDef_Const:
						StatInfo.Def += (ulong)Mathf.Floor(ArmorLow.Option.DBInfo.Options[i].fValue);
						break;
					case ItemDefine.e_ItemOptionType.LowerGuardProb_Percent:
						StatInfo.DefProb += ArmorLow.Option.DBInfo.Options[i].fValue;
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// Unlike the weapon and armor versions, a required grade of 0 does not end the walk. Every
	/// slot whose grade is at most Grade is applied, and a None or unmatched type is passed over.
	/// </summary>
	public static void CalcOutfitOption( ItemDefine.EquipOutfit Outfit , ItemDefine.OutfitStatInfo StatInfo , int Grade )
	{
		if( Outfit.Option.DBInfo == null ) return;
		
		for( int i = 0 ; i < 5 ; ++i )
		{
			if( Outfit.Option.DBInfo.iGrade[i] <= Grade )
			{
				switch((ItemDefine.e_ItemOptionType)Outfit.Option.DBInfo.Options[i].iType )
				{
				case ItemDefine.e_ItemOptionType.UpLoDef_Percent:
					// Each percent line reads its own stat before raising it, so an UpLoDef
					// percent raises upper and lower defense independently.
					StatInfo.UpperDef += (ulong)Mathf.FloorToInt(StatInfo.UpperDef*Outfit.Option.DBInfo.Options[i].fValue);
					StatInfo.LowerDef += (ulong)Mathf.FloorToInt(StatInfo.LowerDef*Outfit.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpLoDef_Const:
					StatInfo.UpperDef += (ulong)Mathf.FloorToInt(Outfit.Option.DBInfo.Options[i].fValue);
					StatInfo.LowerDef += (ulong)Mathf.FloorToInt(Outfit.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpperDef_Percent:
					StatInfo.UpperDef += (ulong)Mathf.FloorToInt(StatInfo.UpperDef*Outfit.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpperDef_Const:
					StatInfo.UpperDef += (ulong)Mathf.FloorToInt(Outfit.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.LowerDef_Percent:
					StatInfo.LowerDef += (ulong)Mathf.FloorToInt(StatInfo.LowerDef*Outfit.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.LowerDef_Const:
					StatInfo.LowerDef += (ulong)Mathf.FloorToInt(Outfit.Option.DBInfo.Options[i].fValue);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Loops over all five slots like CalcOutfitOption and handles the same attack types as
	/// CalcWeaponOption. DoubleCriticalProb adds the raw fraction.
	/// </summary>
	public static void CalcAmuletOption( ItemDefine.EquipAmulet Amulet , ItemDefine.AmuletStatInfo StatInfo , int Grade )
	{
		if( Amulet.Option.DBInfo == null ) return;
		
		for( int i = 0 ; i < 5 ; ++i )
		{
			if( Amulet.Option.DBInfo.iGrade[i] <= Grade )
			{
				switch((ItemDefine.e_ItemOptionType)Amulet.Option.DBInfo.Options[i].iType )
				{
				case ItemDefine.e_ItemOptionType.UpLoAtk_Percent:
					StatInfo.UpperAtk += (ulong)Mathf.FloorToInt(StatInfo.UpperAtk*Amulet.Option.DBInfo.Options[i].fValue);
					StatInfo.LowerAtk += (ulong)Mathf.FloorToInt(StatInfo.LowerAtk*Amulet.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpLoAtk_Const:
					StatInfo.UpperAtk += (ulong)Mathf.FloorToInt(Amulet.Option.DBInfo.Options[i].fValue);
					StatInfo.LowerAtk += (ulong)Mathf.FloorToInt(Amulet.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpperAtk_Percent:
					StatInfo.UpperAtk += (ulong)Mathf.FloorToInt(StatInfo.UpperAtk*Amulet.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpperAtk_Const:
					StatInfo.UpperAtk += (ulong)Mathf.FloorToInt(Amulet.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.LowerAtk_Percent:
					StatInfo.LowerAtk += (ulong)Mathf.FloorToInt(StatInfo.LowerAtk*Amulet.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.LowerAtk_Const:
					StatInfo.LowerAtk += (ulong)Mathf.FloorToInt(Amulet.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.DoubleCriticalProb:
					StatInfo.DoubleCritical += Amulet.Option.DBInfo.Options[i].fValue;
					break;
				}
			}	
		}
	}
	/// <summary>
	/// Same loop as CalcOutfitOption. The HP percent bonus is fValue times the current HP, floored
	/// and added as a long; guard options add the raw fraction to one side or both.
	/// </summary>
	public static void CalcRingOption( ItemDefine.EquipRing Ring , ItemDefine.RingStatInfo StatInfo , int Grade )
	{
		if( Ring.Option.DBInfo == null ) return;
		
		for( int i = 0 ; i < 5 ; ++i )
		{
			if( Ring.Option.DBInfo.iGrade[i] <= Grade )
			{
				switch((ItemDefine.e_ItemOptionType)Ring.Option.DBInfo.Options[i].iType )
				{
				case ItemDefine.e_ItemOptionType.HP_Percent:
					StatInfo.HP += (long)Mathf.Floor(Ring.Option.DBInfo.Options[i].fValue*StatInfo.HP);
					break;
				case ItemDefine.e_ItemOptionType.HP_Const:
					StatInfo.HP += (long)Mathf.Floor(Ring.Option.DBInfo.Options[i].fValue);
					break;
				case ItemDefine.e_ItemOptionType.UpLoGuardProb_Percent:
					StatInfo.UpperDefProb += Ring.Option.DBInfo.Options[i].fValue;
					StatInfo.LowerDefProb += Ring.Option.DBInfo.Options[i].fValue;
					break;
				case ItemDefine.e_ItemOptionType.UpperGuardProb_Percent:
					StatInfo.UpperDefProb += Ring.Option.DBInfo.Options[i].fValue;
					break;
				case ItemDefine.e_ItemOptionType.LowerGuardProb_Percent:
					StatInfo.LowerDefProb += Ring.Option.DBInfo.Options[i].fValue;
					break;
				}
			}
		}
	}
}
