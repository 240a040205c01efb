/*
 * Defines row types for the game's data tables: each class holds one row's fields, and the
 * comments above many classes name the text table they come from. Nearly all are plain fields. The
 * only logic is CharacterInfo's weapon properties, which look up the default weapon item in
 * TableManager on each read, and ItemVarInfo.CalcAddStat, which turns an item's grade and level
 * into a bonus stat. Array fields are allocated at a fixed length when a row object is created, so
 * they exist before anything fills them. ComboTreeInfo is the row that ComboTreeSlotInfo reads for
 * its unlock rules and opening time.
 */
using UnityEngine;

using AnimationDefine;

namespace DBDefine
{
	// LocalTable.txt
	public class StringInfo
	{
		/// <summary>
		/// Holds one text per language, as the field names show.
		/// </summary>
		public string strKor;
		public string strEng;
		public string strChina;
		public string strJpn;
	}

	// CharacterTable.txt Info
	public class CharacterInfo
	{
		public int    iIndex;
		public string strPrefabName;
		public int    iObjectName;
		public string strIconName;
		public string strBodyMaterialName;
		public string strClothMaterialName;
		public string strHairMaterialName;
		/// <summary>
		/// Item table index of the default weapon, read by PrimaryWeapon and SecondaryWeapon.
		/// </summary>
		public int    iDefaultWeapon;
		public float  fObjectScale;
		public float  fWalkSpeed;
		public float  fRunSpeed;
		public int    iAggrePoint;
		public int 	  iComboKnockUp;
		public int 	  iComboKnockDown;
		public int 	  iComboKnockBack;
		public int    iComboSetId;
		public int    iHitType;
		public string strDeathSoundName;
		/// <summary>
		/// Five entries, allocated with the row and zero until filled.
		/// </summary>
		public int[]  iDefaultAction = new int[5];

		/// <summary>
		/// The names the character select scene loads by: the prefab, and the right and left hand
		/// prefabs of the default weapon (empty without one).
		/// </summary>
		public string CharCodename		{ get { return strPrefabName; } }
		/// <summary>
		/// Calls TableManager on every read; the result is not cached on the row.
		/// </summary>
		public string PrimaryWeapon		{ get { CommonItemInfo Weapon = Singleton<TableManager>.Instance.GetItemInfo(iDefaultWeapon); return Weapon != null ? Weapon.s_PrefabR : string.Empty; } }
		public string SecondaryWeapon	{ get { CommonItemInfo Weapon = Singleton<TableManager>.Instance.GetItemInfo(iDefaultWeapon); return Weapon != null ? Weapon.s_PrefabL : string.Empty; } }
	}

	public class ComboLevelInfo
	{
		public int   iIndex;
		/// <summary>
		/// Both arrays are created with five entries and start zeroed.
		/// </summary>
		public int[] iComboIndex = new int[5];
		public float[] fUseRate = new float[5];
	}

	// ComboBoxTable.txt Info
	public class ComboBoxInfo
	{
		public int iIndex;
		public int iName;
		public int iDesc;
		public int iGrade;
		public string strIconFileName;


		/// <summary>
		/// Five action indexes for each combo box.
		/// </summary>
		public int[] ActionIndex = new int[5];
	}

	// ActionTable.txt Info
	public class ActionInfo
	{
		public int iIndex;
		public string strIconName;
		/// <summary>
		/// Starts as three null references because ActionUnitInfo is a class; each entry must be
		/// assigned before its fields are read.
		/// </summary>
		public ActionUnitInfo[] ActionUnit = new ActionUnitInfo[3];
	}
	public class ActionUnitInfo
	{
		// Hit
		public int iMoveIndex;
		public e_MovePowerType ePowerType;

		// Damage
		public int iAttackValue;

		// Animation
		public float fAnimSpeed;
		public float fAniEndFrameTime;
	}

	// MovingTable.txt Info
	public class MovingInfo
	{
		public int      iIndex;
		// Damage
		public AttackInfo AtkInfo;

		// Hit
		public string   AniClipName;

		// Effect
		public float    fEffectTime;		//Effect 재생 시간
		public int      iEffectIndex;		//Effect Index

		// Sound
		public SoundInfo SoundInfo;

		public int iMinCamera;
		public int iMaxCamera;

		public string strIconName;
	}


	// ChracreAniTable.txt Info
	public class MoveTargetStatusInfo
	{
		public int      iIndex;

		// Effect
		public int		iEffectIndex;
		public bool		IsEffectGenerateTarget;

		// Animation
		public string[] strAniClipName = new string[4];

		public string   strDeathClipName;
		public string[] strSoundName = new string[5];
	}

	// Effect.txt Info
	public class EffectInfo
	{
		public int                iIndex;
		public string             strName;
		public ObjectDefine.e_SocketType  eSocketType;
		public bool               IsAttach;
		public bool               IsRotation;
	}

	// Character Exp Info
	public class CharacterExpInfo
	{
		public int               iIndex;
		public int               iCharexptrial;
		public int               iCharexpvar1;
		public int               iCharexpvar2;
		public int               iCharexpvar3;
		public int               iCharexpvar4;
		public int               iCharexpcondition;
		public int               iCharexpvar5;
		public int               iCharexpvar6;
		public float             fMobexpvar;
	}

	// Slot Box Gold Variable Info
	public class SlotBoxGoldVarInfo
	{
		public int               iIndex;
		public int               iSlotKind;
		public int               iSlotKindTrial;
		public int               iSlotMin;
		public int               iSlotPerTrial;
		public int               iSlotMin2;
	}

	// Mob Gold Variable Info
	public class MobGoldVarInfo
	{
		public int               iIndex;
		public int               iMobGoldMin;
		public int               iMobGoldMax;
		public float             fRewardGoldValue0;
		public float             fRewardGoldValue1;
		public float             fRewardGoldValue2;
		public float             fRewardGoldValue3;
		public float             fRewardPowderValue0;
		public float             fRewardPowderValue1;
	}

	// Map.txt Info
	public class StageInfo
	{
		public int               iLevel;
		public string            strPerfabName;
		public int[]             EnemyIndex = new int[5];
	}

	// CharStatsBasicInfo.txt Info
	public class CharStatsBasicInfo
	{
		public int               iIndex;
		public int               iStrBas;
		public int               iStrInc;
		public int               iDexBas;
		public int               iDexInc;
		public int               iDurBas;
		public int               iDurInc;
		public int               iLucBas;
		public int               iLucInc;
		/// <summary>
		/// Each bonus array holds three values; twelve arrays in all cover Str, Dex, Dur and Luc.
		/// </summary>
		public float[]           fBonusRankVarStr = new float[3];
		public float[]           fBonusExpoVarStr = new float[3];
		public float[]           fBonusConsVarStr = new float[3];
		public float[]           fBonusRankVarDex = new float[3];
		public float[]           fBonusExpoVarDex = new float[3];
		public float[]           fBonusConsVarDex = new float[3];
		public float[]           fBonusRankVarDur = new float[3];
		public float[]           fBonusExpoVarDur = new float[3];
		public float[]           fBonusConsVarDur = new float[3];
		public float[]           fBonusRankVarLuc = new float[3];
		public float[]           fBonusExpoVarLuc = new float[3];
		public float[]           fBonusConsVarLuc = new float[3];
	}

	// StatsVariable.txt Info
	public class StatsVarInfo
	{
		public int               iIndex;
		public float             fAtkvar;
		public float             fDefvar;
		public float             fAtkUpvar;
		public float             fDefUpvar;
		public float             fAtkDownvar;
		public float             fDefDownvar;
		public int               iHpvar1;
		public float             fHpvar2;
		public float             fEvaupvar;
		public float             fEvadnvar;
		public float             fSpdatkvar;
		public float             fSpdwalkvar;
		public float             fSpdrunvar;
		public float             fCtavar;
		public float             fCrivar;
		public float             fDcrivar;
		public float             fStunResistBase;
		public float             fStunResist0;
		public float             fStunResist1;
		public float             fStunResistMin;
		public float             fStunResistMax;
	}

	// DamageCalTable.txt  info
	public class DamageCalInfo
	{
		public int                 iIndex;
		public float               fPerLow;
		public float               fPerHigh;
		public float               RangeLow;
		public float               RangeMid;
		public float               RangeHigh;
		public float			   MovedDmgVar;
		public int                 StunResistVar;
	}

	#region ----- 환생 데이터 -----
	public class RebirthInfo
	{
		public int        iMinEnableStage;
		public int        iRebirthValue;					//환생포인트 /환생조건
	}
	public class RebirthRewardInfo
	{
		// 인덱스로 MoneyType 5:Gold 6:Powder 8:StageROller 10:slotBox 11:Store
		public int        iMoneyType;						//화폐 타입 / RewardValueType
		public int        iMoneyValue; 						//제공되는 보상 값 / RewardValue
		public float      fRewardMultiply;					//광고에 따른 배수 / AdMultiple
		public float      fAdRewardBonus;					//광고 보상시 더잇는 금액
	}
	#endregion

	#region ----- UI Animation Data -----

	public class Animinfo // 20161201 구_AnimationTable.txt
	{
		public int iIndex;
		public string sAnimname;
	}
	#endregion

	#region ----- 노션 기획 변경 사항 적용 요소 -----
	public class CommonSoundInfo // 공용 사운드 추가
	{
		public string strUIClickSoundName;	// UI클릭사운드
		public string strUIClickSoundName1;	// UI클릭사운드
		public string strUIClickSoundName2;	// UI클릭사운드
		public string strUIClickSoundName3;	// UI클릭사운드
		public string strUIClickSoundName4;	// UI클릭사운드
		public string strUIItemSoundName;	// 아이템 효과음
		public string strGuardSoundName; // 가드 사운드 이펙트
		public string strWinSound; // 승리
		public string strLoseSound; // 패배
	};		
	#endregion

	public class ComboTreeInfo
	{
		public int iIndex;
		/// <summary>
		/// Zero means the slot has no combo box, and UpdateState then sets the slot to None; a
		/// nonzero value is matched against the character's equipped combo-box slots.
		/// </summary>
		public int iComboBoxIdx;
		/// <summary>
		/// Compared with the character's Level: the slot can become Unlockable once Level is at
		/// least this value and its parents are usable.
		/// </summary>
		public int iLevelRequired;
		public long iGoldRequired;
		/// <summary>
		/// Given in minutes; ComboTreeSlotInfo multiplies it by 60 to get the opening countdown in
		/// seconds.
		/// </summary>
		public int iTimeRequired;
		public int iPointRequired;
		/// <summary>
		/// Its concept tab, combo tab and slot position are the keys that find this row's slot in a
		/// ComboTreeCharacter, and its character type decides whether the opening UI is refreshed.
		/// </summary>
		public ComboTreeIndex TreeIndex;
		/// <summary>
		/// Up to three parent combo tree indexes, read in order until the first zero; the last two
		/// digits of each give the parent's slot position in the same tab.
		/// </summary>
		public int[] iUpperCombotreeIndexes = new int[3];
	}
	public class MapInfo
	{
		public int iIndex;
		public string strSceneName;
		public string strMapTitleName;
		public int iMoveChance;
		/// <summary>
		/// Four entries.
		/// </summary>
		public int[] iStageGroupMaxMapId = new int[4];
		public int iMobSpawnIndex;
		public int iMaxStageLevel;
		//2017-05-09 - 수직 스테이지 굿 슬로 구분
		public string strBGMSlow;
		public string strBGMFast;
	}
	public class MobSpwanInfo
	{ 
		//몬스터 스폰 스테이지
		public int iIndex;
		public int iSceneBossSpawnLevel;
		public int iBossSpawnLevel;
		public int iMiddleBosSwpawnLevel;

		//소환 주기
		public int iCycleSceneCount;
		public int iCycleBossCount;
		public int iCycleMiddleBossCount;

		//몬스터 초기 레벨
		public int iMosterVariation; // 2017-01-25 add
		public int iStageInterval;// 2017-01-25 add
		//기본 몬스터 레벨
		public int iMonsterDefalutLevel;
		// 레벨 증가치
		public int iAddLevelMonster; // 2017-01-25 add
		public int iAddLevelSceneBoss;
		public int iAddLevelBoss;
		public int iAddLevelMiddleBoss;
		
		public int iRewardGoldSceneBoss;
		public int iRewardGoldBoss;
		public int iRewardGoldMiddleBoss;

	}
	public class BaseItemInfo
	{
		public int	iIndex;
		public int	iName;
		public int	iText;
		public string sSIcon;
		public int	iKind;			// 획득 타입
		public int	iType;			// 아이템/재료
		public int	iUseType;		// 사용 패턴 
		public int	iGrade;

		//기본 능력치
		public int	iStrBase;
		public int	iDexBase;
		public int	iDurBase;
		public int	iLucBase;

		//구매/판매 재화
		public int	iBuyCurrency;
		public int	iSellCurrency;			// 판매 재화 타입
		//재련/강화 재료
		public int	iItemVarIdx;

		public int	iBuffId; //burf index
		public int	iBuyMoneyKind;
		public int	iBuyMoneyValue;
		public int	iBuyAddValue;
	}

	public class CommonItemInfo : BaseItemInfo
	{
		//재료아이템 추가 필드
		public string	s_PrefabL;
		public string	s_PrefabR;
		public int iCharTableIndex; 
		public int iSetOption;
		public int iBuffOptionMin;
		public int iBuffOptionMax;
		public int i2ndOptionMin;
		public int i2ndOptionMax;
	}

	public class MiscItemInfo : BaseItemInfo
	{
		public int		iComboKind;
		public int		iComboId;

		public string	strCashItemList;
	}
	public class ItemVarInfo
	{
		public int	iIndex;

		public int	iStatsCalcGradeVar;
		public int	iStatsCalcLvVar;

		public int	iStrRange;
		public int	iDexRange;
		public int	iDurRange;
		public int	iLucRange;

		public float fAtkTransVar;
		public float fDefTransVar;
		public float fHpTransVar;

		public float fBuyCalcVar;
		public float fSellCalcVar;
		public float fReinforceCalcVar;				// 강화
		public float fUpgradeCalcVar;  				// 승급
		public float fDismantleCalcVar; 			// 분해시 재강화 재료

		public float fGoldCalcVar;  				// retun gold based on item price
		public float fPowderCalcVar; 				// return base_gold_powder * powder_var
		public float fEssenceCalcVar; 				// return base_gold_essence * essence_var
		public float fCrystalCalcVar; 				// base gold/crystal -> crystal

		public float fTimeCalcVar; 					// 재강화/승급시간 계산

		public float  fBuyGradeVar; 				// grade 1 = var + ( grade-1) * Grade_Var
		public float  fSellGradeVar;
		public float  fReinforceGradeVar;			// 강화시 필요한 파우더량 증가치
		public float  fUpgradeVar;					// 승급시 필요한 골드량 증가치
		public float  fDismantleGradeVar;

		public int iGoldCutVar; 					// gold 단위가 너무 적음 ( n 백만 단위로 나누어 보기 쉽게한다
		public int iPowderCutVar; 					// powder 단위가 너무 적음 ( n 만 단위로 나누어 보기 쉽게한다
		public int iEssenceCutVar; 					// essence 단위가 너무 적음 ( n 만 단위로 나누어 보기 쉽게한다
		public int iCrystalCutVar; 					// crystal 단위가 너무 적음 ( n 만 단위로 나누어 보기 쉽게한다

		public int iGoldBaseVar; 					// switch ( n )
		public int iPowderBaseVar;
		public int iEssenceBaseVar; 
		public int iCrystalBaseVar;

		public int iItemLvBase;						// 기준 아이템 레벨
		public int iItemLvPlus; 					// 100 가준 덧셈
		public int iItemGradeLimit;					// 강화/승급시 아이템 그레이드 제한

		public int iAddStatMax; 					// 추가 강화치 MAX

		/// <summary>
		/// Three entries, read by CalcAddStat for grades 5, 6 and 7.
		/// </summary>
		public AddStat[] sAddStat = new AddStat[3];

		/// <summary>
		/// Grades up to 4 give 0. From grade 5 on, entry Grade - 5 is used, so grade 5 reads
		/// sAddStat[0] and grade 7 reads sAddStat[2]. The level part is Level*iAddStatLv plus a
		/// floored triangular term, capped at iAddStatMax, and iAddStatGrade is added after the
		/// cap. Example: Level 4, iAddStatLv 3 and fAddStatVarLv 0.5 give 12 + 5 = 17, capped to 15
		/// by an iAddStatMax of 15; adding an iAddStatGrade of 2 gives 17.
		/// </summary>
		public int CalcAddStat( int Grade, int Level )
		{
			int iSum = 0;
			if( Grade > 4 )
			{
				int     grd = Grade - 5;
				// The term 0.5 * Level * (Level + 1) is the sum 1 + 2 + ... + Level, so Level 4
				// gives 10 before the multiplier.
				float   lvSum = (Level * 0.5f) * (Level + 1) * sAddStat[grd].fAddStatVarLv;
				iSum = sAddStat[grd].iAddStatGrade + Mathf.Min( Level * sAddStat[grd].iAddStatLv + Mathf.FloorToInt( lvSum ), iAddStatMax );
			}
			return iSum;

		}
	}

	public class ShopItemInfo
	{
		public int iIndex;
		public int iItemIndex;
		public int iKind;
		public int iType;
		public int iUseType;
		public bool bBuyMultyTime;
		public int iBuyPrice;
		public int iSellPrice;
		public string strCashItemList;
		public int iAdsView;
	}
	public class CutsceneInfo
	{
		public int      TitleIndex;
		public string   strFileName;
		public int      iStageNum;
		public int      iOrder;
		public int      MapLoopCount;
		public bool     IsOutputTiming;
	}
	public class PvpInfo
	{
		//PVP Lobby 정보
		public int   iSearchGoldBase;
		/// <summary>
		/// Seven search types; iComboRate below has five entries.
		/// </summary>
		public int[] iSearchType = new int[7];

		//PVP 보상 조건
		public int[] iComboRate = new int[5];

		//PVP 전장 밸런스 수치
		public float fUpperGuardRate;						//크리티컬 시 상단 가드 확률
		public float fLowGuardRate;							//크리티컬 시 하단 가드 확률
		public float fCriRate;									//일반 크리 확률(방어구 미장착)
		public float fDoubleCriRate;						//가드 실패 시 거대 크리 확률(방어구 미장착)
		public int   iCounterRate;							//방어구 장착에 따른 상대 아이템 능력치 
		public int   iBattleTime;								// 배틀 턴제한시간
	}
	public class BuffInfo
	{
		public int				iIndex;
		public int				iTime;
		public string			strIconName;
		public bool           bTimeLimit;
		public int            iText;
		/// <summary>
		/// Three buff kinds and three values, both arrays allocated at that length.
		/// </summary>
		public e_BuffKind[]   eType			= new e_BuffKind[3];
		public float[]	      fValue		= new float[3];
	};
	public class PassiveBuffInfo   // 장판 특수형 버프
	{
		public int              iIndex;
		public e_PassiveKind    eType;
		public int              iTextName;
		public int              iTextStat;
		public string           strIconName;

		public int              iMaxLevel;

		public float            fStatBase;
		public float            fStatIncreaseVar0;
		public float            fStatIncreaseVar1;
		public float            fStatIncreaseCondition;

		public float            fCostBase;
		public float            fCostIncreaseVar0;
		public float            fCostIncreaseVar1;
		public float            fCostIncreaseVar2;
		public float            fCostIncreaseTrial;

		public float            fTimeBase;
		public float            fTimeIncreaseVar0;
		public float            fTimeIncreaseVar1;
		public float            fTimeIncreaseVar2;
		public float            fTimeIncreaseTrial;
		public float            fTimeMax;
	};
	public class PvpTierInfo
	{
		public int iIndex;
		public string strIconName;
		public string strStringIndex;
		public int iRangeMin;
		public int iRangeMax;
	}
	public class BuffOptionInfo
	{
		/// <summary>
		/// MaxOption matches the array length of 5, but the arrays below are sized with a literal
		/// 5, so changing MaxOption alone does not resize them.
		/// </summary>
		public static int MaxOption = 5;
		
		public int iIndex;
		public int[] iBuffOptionGrade = new int[5];
		public int[] iBuffOption = new int[5];
	}

	public class SetOptionInfo
	{
		/// <summary>
		/// Same as BuffOptionInfo: the three arrays are sized with a literal 5, not from MaxOption.
		/// </summary>
		public static int MaxOption = 5;

		public int iIndex;

		public int iText;
		public int iSetRequire;
		public int[] iSetOptionKind = new int[5];
		public int[] iSetOptionText = new int[5];
		public int[] iSetOptionValue = new int[5];

	}

	public class ItemOptionInfo
	{
		/// <summary>
		/// MaxGrade matches the length of iGrade and Options, which are sized with a literal 5.
		/// </summary>
		public static int MaxGrade = 5;
		/// <summary>
		/// Nothing in this class is sized from MaxOption.
		/// </summary>
		public static int MaxOption = 13;
		//우선 순위 , 특수 옵션 증폭 활용

		public int iIndex;
		public int[] iGrade = new int[5];
		public OptionData[] Options = new OptionData[5];
	}

	public class SlotBoxGoldInfo
	{
		public int iComboRate;
		public int[] iCostCombo = new int[5]; // 필요한 슬롯 박스 코드
		/// <summary>
		/// Same length as iCostCombo.
		/// </summary>
		public int[] iPvpCostCombo = new int[5];
	}

	public class StatBalanceInfo
	{
		public int iBonusLv0;
		public int iBonusLv1;
		public int iBonusLv2;
	}
	public class DamageBalanceInfo
	{
		public float fBase;
		public float fIncreaseVar;
		public float fIncreaseTrial;
		public int iApplyMinLv;
		public int iApplyMaxLv;
	}

	public class BattleContinueInfo
	{
		public float fPopupTime;
		public int iUseCash;
    }
}
