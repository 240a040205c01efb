using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class ClientBaseDB : BaseDB
{
	// 기본 사운드 정보
	public DBDefine.CommonSoundInfo	m_CommonSoundInfo { get; private set; }
	public DBDefine.StatBalanceInfo StatBalanceBonusLv { get; private set; }

	// 씬 정보
	SortedDictionary<string, string>						m_dicSceneInfo = new SortedDictionary<string, string>();
	SortedDictionary<int, DBDefine.RebirthInfo>				m_dicRebirthInfo = new SortedDictionary<int, DBDefine.RebirthInfo>();
	SortedDictionary<int, DBDefine.RebirthRewardInfo>		m_dicRebirthRewardInfo = new SortedDictionary<int, DBDefine.RebirthRewardInfo>();
	SortedDictionary<int, int>								m_dicAdReward = new SortedDictionary<int, int>();
	SortedDictionary<int, DBDefine.Animinfo>				m_dicAnimInfo = new SortedDictionary<int, DBDefine.Animinfo>();
	SortedDictionary<int, float>							m_dicBattleBalance = new SortedDictionary<int, float>();
	SortedDictionary<int, DBDefine.DamageBalanceInfo>		m_dicDamageBalance = new SortedDictionary<int, DBDefine.DamageBalanceInfo>();
	SortedDictionary<int, DBDefine.BattleContinueInfo>		m_dicBattleContinue = new SortedDictionary<int, DBDefine.BattleContinueInfo>();
	SortedDictionary<int, DBDefine.RateInfo>				m_dicRateInfo = new SortedDictionary<int, DBDefine.RateInfo>();

	Dictionary<string, string> m_dicOnestorPID = new Dictionary<string, string>();

	int m_BattleBalanceMaxLevel;

	public int iNextComboRateMin { get; private set; }
	public int iGuardCalcBase { get; private set; }

	public ClientBaseDB() { }

	public override void Release() {
		base.Release();
		m_dicSceneInfo.Clear();
		m_dicRebirthInfo.Clear();
		m_dicRebirthRewardInfo.Clear();
		m_dicAdReward.Clear();
		m_dicAnimInfo.Clear();
		m_dicBattleBalance.Clear();
		m_dicDamageBalance.Clear();
		m_dicBattleContinue.Clear();
		m_dicRateInfo.Clear();
		m_dicOnestorPID.Clear();
	}

	public override void Init() {
		base.Init();
		ReadSqliteDB("Basedb");
		if (DB == null) return;

		m_dicOnestorPID.Add("advancedaily", "0910086089");
		m_dicOnestorPID.Add("basicdaily", "0910086088");
		m_dicOnestorPID.Add("buydiamond80", "0910086080");
		m_dicOnestorPID.Add("buydiamond500", "0910086081");
		m_dicOnestorPID.Add("buydiamond1200", "0910086083");
		m_dicOnestorPID.Add("buydiamond2500", "0910086084");
		m_dicOnestorPID.Add("buydiamond6500", "0910086085");
		m_dicOnestorPID.Add("buydiamond14000", "0910086086");

		ReadQueryScene();
		ReadQueryRebirth();
		ReadQueryRebirthReward();
		ReadQueryAdReward();
		ReadQueryAnim();
		ReadQueryCommonSound();
		ReadBattleBalance();
		ReadStatBalanceInfo();
		ReadDamageBalanceInfo();
		ReadBattleContinueInfo();
		ReadQueryRateInfo();
		ReadQueryAdsInfo();
		ReadQueryBattleSettinginfo();
		ReadQueryOneStore();
		DB.Close();
	}

	void ReadQueryScene() {
		SQLiteQuery ResultQuery = ReadQuery("SceneInfo");
		if (ResultQuery == null) {
			Debug.LogError("SceneInfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			// 키 획득.
			string Key = ResultQuery.GetString("s_SceneName");
			if (m_dicSceneInfo.ContainsKey(Key)) {
				continue;
			}

			// 음악 획득.
			string Bgm = ResultQuery.GetString("s_BgmName");
			m_dicSceneInfo.Add(Key, Bgm);
		}
		ResultQuery.Release();
	}

	void ReadQueryRebirth() {
		SQLiteQuery ResultQuery = ReadQuery("Rebirthinfo");
		if (ResultQuery == null) {
			Debug.LogError("Rebirthinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			// 키 획득.
			int Key = ResultQuery.GetInteger("i_RebirthIndex");
			if (m_dicRebirthInfo.ContainsKey(Key)) {
				continue;
			}
			// 값 획득.
			DBDefine.RebirthInfo Info = new DBDefine.RebirthInfo();
			Info.iMinEnableStage = ResultQuery.GetInteger("i_RebirthStage");
			Info.iRebirthValue = ResultQuery.GetInteger("i_RebirthSaveStage");
			m_dicRebirthInfo.Add(Key, Info);
		}
		ResultQuery.Release();
	}

	void ReadQueryRebirthReward() {
		SQLiteQuery ResultQuery = ReadQuery("RebirthRewardinfo");
		if (ResultQuery == null) {
			Debug.LogError("RebirthRewardinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			// 키 획득.
			int Key = ResultQuery.GetInteger("i_Index");
			if (m_dicRebirthRewardInfo.ContainsKey(Key)) {
				continue;
			}
			// 값 획득.
			DBDefine.RebirthRewardInfo Info = new DBDefine.RebirthRewardInfo();
			Info.iMoneyType = ResultQuery.GetInteger("i_MoneyKind");
			Info.iMoneyValue = ResultQuery.GetInteger("i_MoneyValue");
			Info.fRewardMultiply = ResultQuery.GetFloat("f_RewardMultiply");
			Info.fAdRewardBonus = ResultQuery.GetFloat("f_AdRewardBonus");
			m_dicRebirthRewardInfo.Add(Key, Info);
		}
		ResultQuery.Release();
	}

	void ReadQueryAdReward() {
		SQLiteQuery ResultQuery = ReadQuery("AdRewardinfo");
		if (ResultQuery == null) {
			Debug.LogError("AdRewardinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			int BuffIndex = ResultQuery.GetInteger("i_BuffId");
			int index = (BuffIndex / 100) * 100;

			if(m_dicAdReward.ContainsKey(index)) {
				continue;
			}
			m_dicAdReward.Add(index, BuffIndex);
		}
		ResultQuery.Release();
	}

	void ReadQueryAnim() {
		SQLiteQuery ResultQuery = ReadQuery("Animinfo");
		if (ResultQuery == null) {
			Debug.LogError("Animinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			// 키 획득.
			int Key = ResultQuery.GetInteger("i_Index");
			if (m_dicAnimInfo.ContainsKey(Key)) {
				continue;
			}
			// 값 획득.
			DBDefine.Animinfo Info = new DBDefine.Animinfo();
			Info.iIndex = Key;
			Info.sAnimname = ResultQuery.GetString("s_AnimName");
			m_dicAnimInfo.Add(Key, Info);
		}
		ResultQuery.Release();
	}

	void ReadQueryCommonSound() {
		SQLiteQuery ResultQuery = ReadQuery("Soundinfo");
		if (ResultQuery == null) {
			Debug.LogError("Soundinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			// 값 획득.
			m_CommonSoundInfo = new DBDefine.CommonSoundInfo();
			m_CommonSoundInfo.strUIClickSoundName	= ResultQuery.GetString("s_ButtonSound");
			m_CommonSoundInfo.strUIClickSoundName1	= ResultQuery.GetString("s_ButtonSound1");
			m_CommonSoundInfo.strUIClickSoundName2	= ResultQuery.GetString("s_ButtonSound2");
			m_CommonSoundInfo.strUIClickSoundName3	= ResultQuery.GetString("s_ButtonSound3");
			m_CommonSoundInfo.strUIClickSoundName4 = ResultQuery.GetString("s_ButtonSound4");
			m_CommonSoundInfo.strGuardSoundName		= ResultQuery.GetString("s_GuardSound");
			m_CommonSoundInfo.strUIItemSoundName	= ResultQuery.GetString("s_ItemSound");
			m_CommonSoundInfo.strWinSound			= ResultQuery.GetString("s_WinSound");
			m_CommonSoundInfo.strLoseSound			= ResultQuery.GetString("s_LoseSound");
		}
		ResultQuery.Release();
	}

	void ReadQueryOneStore() {
		SQLiteQuery ResultQuery = ReadQuery("Goodsinfo");
		if (ResultQuery == null) {
			Debug.LogError("Soundinfo table is null");
			return;
		}
		m_dicOnestorPID.Clear();
		while (ResultQuery.Step()) {
			// 값 획득.
			m_dicOnestorPID.Add(ResultQuery.GetString("s_DiaName"), ResultQuery.GetInteger("i_DiaIndex").ToString());
		}
		ResultQuery.Release();
	}

	void ReadBattleBalance() {
		SQLiteQuery ResultQuery = ReadQuery("BattleBalanceInfo");
		if (ResultQuery == null) {
			Debug.LogError("BattleBalanceInfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			// 키 획득.
			int Key = ResultQuery.GetInteger("i_Index");
			if (m_dicBattleBalance.ContainsKey(Key)) {
				continue;
			}
			// 밸런스 획득.
			float fBalance = ResultQuery.GetFloat("f_DamageReduce");
			m_dicBattleBalance.Add(Key, fBalance);
			if (m_BattleBalanceMaxLevel < Key) {
				m_BattleBalanceMaxLevel = Key;
			}
		}
		ResultQuery.Release();
	}

	void ReadStatBalanceInfo() {
		SQLiteQuery ResultQuery = ReadQuery("StatBalanceinfo");
		if (ResultQuery == null) {
			Debug.LogError("StatBalanceinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			StatBalanceBonusLv = new DBDefine.StatBalanceInfo();
			StatBalanceBonusLv.iBonusLv0 = ResultQuery.GetInteger("i_BonusLv0");
			StatBalanceBonusLv.iBonusLv1 = ResultQuery.GetInteger("i_BonusLv1");
			StatBalanceBonusLv.iBonusLv2 = ResultQuery.GetInteger("i_BonusLv2");
		}
		ResultQuery.Release();
	}

	void ReadDamageBalanceInfo() {
		SQLiteQuery ResultQuery = ReadQuery("DamageBalanceinfo");
		if (ResultQuery == null) {
			Debug.LogError("DamageBalanceinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			// 키 획득.
			int Key = ResultQuery.GetInteger("i_Index");
			if (m_dicDamageBalance.ContainsKey(Key)) {
				continue;
			}
			// 값 획득.
			DBDefine.DamageBalanceInfo Info = new DBDefine.DamageBalanceInfo();
			Info.fBase					= ResultQuery.GetFloat("f_Base");
			Info.fIncreaseVar			= ResultQuery.GetFloat("f_IncreaseVar");
			Info.fIncreaseTrial			= ResultQuery.GetFloat("f_IncreaseTrial");
			Info.iApplyMinLv			= ResultQuery.GetInteger("i_ApplyMinLv");
			Info.iApplyMaxLv			= ResultQuery.GetInteger("i_ApplyMaxLv");
			m_dicDamageBalance.Add(Key, Info);
		}
		ResultQuery.Release();
	}

	void ReadBattleContinueInfo() {
		SQLiteQuery ResultQuery = ReadQuery("Continueinfo");
		if (ResultQuery == null) {
			Debug.LogError("Continueinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			int Key = ResultQuery.GetInteger("i_Index");
			if (m_dicBattleContinue.ContainsKey(Key)) { // 키 중복.
				continue;
			}

			DBDefine.BattleContinueInfo Info = new DBDefine.BattleContinueInfo();
			Info.fPopupTime		= ResultQuery.GetFloat("f_PopupTime");
			Info.iUseCash		= ResultQuery.GetInteger("i_RequireCash");
			m_dicBattleContinue.Add(Key, Info);
		}
		ResultQuery.Release();
	}

	void ReadQueryRateInfo() {
		SQLiteQuery ResultQuery = ReadQuery("RateInfo");
		if (ResultQuery == null) {
			Debug.LogError("Continueinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			int Key = ResultQuery.GetInteger("i_Rate");
			if (m_dicRateInfo.ContainsKey(Key)) { // 키 중복.
				continue;
			}

			DBDefine.RateInfo Info = new DBDefine.RateInfo();
			Info.iGradeLimit = ResultQuery.GetInteger("i_GradeLimit");
			m_dicRateInfo.Add(Key, Info);
		}
		ResultQuery.Release();
	}

	void ReadQueryAdsInfo() {
		SQLiteQuery ResultQuery = ReadQuery("AdController");
		if (ResultQuery == null) {
			Debug.LogError("Continueinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			Helper.s_AdmobId = ResultQuery.GetString("s_AdAccount0");
			Helper.s_ChatIP = ResultQuery.GetString("s_ChatAdress");
		}
		ResultQuery.Release();
	}

	void ReadQueryBattleSettinginfo() {
		SQLiteQuery ResultQuery = ReadQuery("BattleSettinginfo");
		if (ResultQuery == null) {
			Debug.LogError("Continueinfo table is null");
			return;
		}
		while (ResultQuery.Step()) {
			iNextComboRateMin = ResultQuery.GetInteger("i_NextComboRateMin");
			iGuardCalcBase = ResultQuery.GetInteger("i_GuardCalcBase");
		}
		ResultQuery.Release();
	}

	// 해당 씬의 BGM 이름 획득.
	public string GetSceneBgm(string SceneName) {
		if (false == m_dicSceneInfo.ContainsKey(SceneName)) {
			return string.Empty;
		}
		return m_dicSceneInfo[SceneName];
	}

	public DBDefine.RebirthInfo GetRebirthInfo(int Index) {
		DBDefine.RebirthInfo Info = null;
		m_dicRebirthInfo.TryGetValue(Index, out Info);
		return Info;
	}
	public DBDefine.RebirthRewardInfo GetRebirthRewardInfo(int Index) {
		DBDefine.RebirthRewardInfo Info = null;
		m_dicRebirthRewardInfo.TryGetValue(Index, out Info);
		return Info;
	}

	public SortedDictionary<int, int> GetAdRewarAllInfo()
	{
		return m_dicAdReward;
	}

	public string GetOneStorePID(string storeid)
	{
		return m_dicOnestorPID[storeid];
	}

	public DBDefine.Animinfo GetAnimInfo(int Index) {
		DBDefine.Animinfo Info = null;
		m_dicAnimInfo.TryGetValue(Index, out Info);
		return Info;
	}

	public float GetBalance(int LevelGap) {
		float fBalance = 1.0f;
		if (LevelGap > m_BattleBalanceMaxLevel) {
			LevelGap = m_BattleBalanceMaxLevel;
		}
		if (m_dicBattleBalance.ContainsKey(LevelGap)) {
			fBalance = m_dicBattleBalance[LevelGap];
		}
		return fBalance;
	}

	public float GetDamageBalance(int LvGap) {
		// 공격 밸런스에 디플트 테이블 검출.
		DBDefine.DamageBalanceInfo Info = null;
		if (LvGap > 0) { // 내가 높음.
			if (m_dicDamageBalance.TryGetValue(1, out Info)) {
				if (LvGap < Info.iApplyMinLv) { // 스탯 차이 미달 리턴.
					return 1.0f;
				} else if (LvGap > Info.iApplyMaxLv) { // 최대 적용 수치 예외 처리.
					LvGap = Info.iApplyMaxLv;
				}
			}
		} else { // 내가 낮음.
			if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp) { // PvP 일경우.
				return 1.0f;
			} else if (m_dicDamageBalance.TryGetValue(2, out Info)) {
				if (LvGap > Info.iApplyMinLv) { // 스탯 차이 미달 리턴.
					return 1.0f;
				} else if (LvGap < Info.iApplyMaxLv) { // 최대 적용 수치 예외 처리.
					LvGap = Info.iApplyMaxLv;
				}
			}
		}

		// 스탯 차이 레벨당 계산.
		float fAbsLevelGap = Mathf.Abs(LvGap);
		float fTrialPow = Mathf.Pow(fAbsLevelGap, Info.fIncreaseTrial);
		if (LvGap < 0) {
			fTrialPow = -fTrialPow;
		}
		float fBalance = Info.fBase - (Info.fIncreaseVar * fTrialPow);
		return Mathf.Abs(fBalance);
	}
	public DBDefine.BattleContinueInfo GetBattleContinueInfo(int Index) {
		DBDefine.BattleContinueInfo Info = null;
		m_dicBattleContinue.TryGetValue(Index, out Info);
		return Info;
	}

	public DBDefine.RateInfo GetRateInfo(int Index) {
		DBDefine.RateInfo Info = null;
		m_dicRateInfo.TryGetValue(Index, out Info);
		return Info;
	}
}
