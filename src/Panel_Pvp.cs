/*
 * Builds the PvP lobby: the player's rank, score and selected character, five combo slots, a
 * shield countdown and the searched opponent. Awake caches every widget and writes localized
 * captions. SetInfo then fills every section from the MyPvpInfo, MyCharacter, MyAccount and
 * TableManager singletons. The Start button stays disabled until SetTargetInfo receives an
 * opponent, and a search request or a character change disables it again. The slot methods share
 * the Button_Slot array, indexed 0 to 4, and each index is also cast to e_ComboBoxSlotType to
 * fetch that slot's account info.
 */
using UnityEngine;

public class Panel_Pvp : MonoBehaviour {

	Transform thisTransform = null;

	// Right Upper
	UIButton m_buttonSearch;
	UIButton m_buttonStart;

	// Left_Center
	UISprite m_spriteUserRank;
	UILabel m_labelUserNick;
	UILabel m_labelUserRanking;

	UISprite m_spriteSelectChar;
	UIButton m_buttonSelChange;

	UILabel m_labelCharLv;
	UILabel m_labelCharHp;
	UILabel m_labelCharAtkU;
	UILabel m_labelCharAtkL;
	UILabel m_labelCharDefU;
	UILabel m_labelCharDefL;

	//shield
	UISprite m_spriteShield;
	UILabel m_labelShield;
	
	UILabel m_labelSearchTargetNick;
	UISprite m_spriteSearchRank;
	UISprite m_spriteSearchTraget;
	
	Transform m_transSearchTargetInfo;
	UILabel m_labelSearchTargetLevel;
	UILabel m_labelSearchTargetScore;
	
	UILabel m_labelTargetGetGold;
	UILabel m_labelTargetGetPowder;
	UILabel m_labelTargetGetRankGold;
	UILabel m_labelTargetGetRankPowder;
	
	UILabel m_labelSearchGold;

	/// <summary>
	/// Holds five entries, which matches the hard-coded count of 5 in the slot loops below. Index i
	/// pairs with e_ComboBoxSlotType cast from i.
	/// </summary>
	Button_Battle_Slot[] Button_Slot = new Button_Battle_Slot[5];

	void Awake()
	{
		thisTransform = transform;

		Transform transTitle = Helper.FindChild(thisTransform, "TitleImg");
		Transform transTitleButton = Helper.FindChild(transTitle, "Button_Pvp");
		UILabel labelTitle = Helper.GetFindChildComponent<UILabel>(transTitleButton, "Label");
		labelTitle.text = Helper.GetUIString("Pvp_Title");

		Transform transleftcenter = Helper.FindChild(thisTransform, "CharInfo");
		UILabel labelCharInfo = Helper.GetFindChildComponent<UILabel>(transleftcenter.transform, "Label_Title");
		labelCharInfo.text = Helper.GetUIString("Pvp_MyInfo");
		m_spriteUserRank = Helper.GetFindChildComponent<UISprite>(transleftcenter, "Sprite_RankType");
		m_labelUserRanking = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_Ranking");
		m_labelUserNick = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_Nickname");

		m_spriteSelectChar = Helper.GetFindChildComponent<UISprite>(transleftcenter, "Sprite_Char");
		m_buttonSelChange = Helper.GetFindChildComponent<UIButton>(transleftcenter, "Button_Change");

		m_labelCharLv = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_Level");
		m_labelCharHp = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_HP");
		m_labelCharAtkU = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_ATK_U");
		m_labelCharAtkL = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_ATK_L");
		m_labelCharDefU = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_DEF_U");
		m_labelCharDefL = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_DEF_L");

		m_spriteShield = Helper.GetFindChildComponent<UISprite>(transleftcenter, "Sprite_Shield");
		m_labelShield = Helper.GetFindChildComponent<UILabel>(m_spriteShield.transform, "Label");
		
		UILabel labelName = null;
		labelName = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_HP_NAME");
		labelName.text = Helper.GetUIString("Stat_Hp");
		labelName = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_ATKU_NAME");
		labelName.text = Helper.GetUIString("Stat_AtkUpper");
		labelName = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_ATKL_NAME");
		labelName.text = Helper.GetUIString("Stat_AtkLower");
		labelName = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_DEFU_NAME");
		labelName.text = Helper.GetUIString("Stat_DefUpper");
		labelName = Helper.GetFindChildComponent<UILabel>(transleftcenter, "Label_DEFL_NAME");
		labelName.text = Helper.GetUIString("Stat_DefLower");

		Transform transSearChInfo = Helper.FindChild(thisTransform, "SearchInfo");
		UILabel labelSearcInfo = Helper.GetFindChildComponent<UILabel>(transSearChInfo.transform, "Label_Title");
		labelSearcInfo.text = Helper.GetUIString("Pvp_SearInfo");

		Transform targetInfo = transSearChInfo.FindChild("TargetInfo");
		m_labelSearchTargetNick = Helper.GetFindChildComponent<UILabel>(targetInfo, "Label_TargetNick");
		m_spriteSearchRank = Helper.GetFindChildComponent<UISprite>(targetInfo, "Sprite_CharRank");
		m_spriteSearchTraget = Helper.GetFindChildComponent<UISprite>(targetInfo, "Sprite_Char");

		m_transSearchTargetInfo = targetInfo.FindChild("SearchInfo");
		m_labelSearchTargetLevel = Helper.GetFindChildComponent<UILabel>(m_transSearchTargetInfo, "Label_Level");
		m_labelSearchTargetScore = Helper.GetFindChildComponent<UILabel>(m_transSearchTargetInfo, "Label_Score");
		m_labelTargetGetGold = Helper.GetFindChildComponent<UILabel>(targetInfo, "Label_Gold");
		m_labelTargetGetPowder = Helper.GetFindChildComponent<UILabel>(targetInfo, "Label_Powder");
		
		UILabel labelGetInfo = Helper.GetFindChildComponent<UILabel>(targetInfo, "Label_GetInfo");
		labelGetInfo.text = Helper.GetUIString("Pvp_Benefit");

		labelGetInfo = Helper.GetFindChildComponent<UILabel>(targetInfo, "Label_RankInfo");
		labelGetInfo.text = Helper.GetUIString("Pvp_RankBenefit");

		m_labelTargetGetRankGold = Helper.GetFindChildComponent<UILabel>(targetInfo, "Label_Rank_Gold");
		m_labelTargetGetRankPowder = Helper.GetFindChildComponent<UILabel>(targetInfo, "Label_Rank_Powder");
		
		m_labelSearchGold = Helper.GetFindChildComponent<UILabel>(transSearChInfo, "Label_SearchGold");
		m_buttonSearch = Helper.GetFindChildrenComponent<UIButton>(transSearChInfo, "Button_Search");
		labelGetInfo = Helper.GetFindChildrenComponent<UILabel>(m_buttonSearch.transform, "Label");
		labelGetInfo.text = Helper.GetUIString("Pvp_Search");
		m_buttonStart = Helper.GetFindChildrenComponent<UIButton>(transSearChInfo, "Button_Start");
		labelGetInfo = Helper.GetFindChildrenComponent<UILabel>(m_buttonStart.transform, "Label");
		labelGetInfo.text = Helper.GetUIString("Pvp_Start");

		Transform transComboSlot = Helper.FindChild(thisTransform, "ComboSlotInfo");
		// Each slot button is found by name, Slot0 through Slot4, under ComboSlotInfo.
		for(int ixSlot = 0; ixSlot < Button_Slot.Length; ++ixSlot)
		{
			string strName = Helper.GetAppendString("Slot{0}", ixSlot.ToString());
			Button_Slot[ixSlot] = Helper.GetFindChildrenComponent<Button_Battle_Slot>(transComboSlot, strName);
		}

		UILabel labeldesc = Helper.GetFindChildComponent<UILabel>(thisTransform, "Label_Desc");
		labeldesc.text = Helper.GetUIString("Pvp_Desc");
	}


	public void SetInfo()
	{
		// Start is disabled here and again in InitTargetInfo. Only SetTargetInfo turns it on.
		m_buttonStart.isEnabled = false;

		int nLeagueIdx = (int)(Singleton<MyPvpInfo>.Instance.ProgressLeague);

		m_spriteUserRank.spriteName = Singleton<MyPvpInfo>.Instance.GetRankIconName(Singleton<MyPvpInfo>.Instance.ProgressLeague);

		string strScore = Helper.GetUIString("Pvp_Score");
		m_labelUserRanking.text = Helper.GetAppendString("{0}  {1}", strScore, Singleton<MyPvpInfo>.Instance.CurrentPvpScore.ToString("#,##0"));
		string strNick = Helper.GetAppendString("[  {0}  ]", Singleton<MyAccount>.Instance.Nickname);
		m_labelUserNick.text = strNick;
		
		DBDefine.PvpInfo tRecord = Singleton<TableManager>.Instance.GetPvpInfo();
		// The search cost is the table's base gold times the entry for the current league index.
		// For example, base 100 and entry 3 give 300. The "#,##0" format adds separators from
		// 1,000 upward.
		int iSearGold = tRecord.iSearchGoldBase * tRecord.iSearchType[nLeagueIdx];
		m_labelSearchGold.text = iSearGold.ToString("#,##0");

		SetComboSlotInfo();
		SetMyCharInfo();
		
		// Clears any opponent left from an earlier opening, so a new search reply is needed before
		// Start can be used.
		InitTargetInfo();

		SetSearchButton();

		SetSheildInfo();
	}

	/// <summary>
	/// For each of the five slots, a nonzero SlotComboIndex entry on the current PvP character
	/// initializes the button and refreshes it from the account's slot info. A zero entry only sets
	/// the probability to 0.
	/// </summary>
	void SetComboSlotInfo()
	{
		for(int i = 0; i < 5; ++i)
		{
			ObjectDefine.BaseCharacterInfo tBaseChar = Singleton<MyCharacter>.Instance.GetInfo(Singleton<MyPvpInfo>.Instance.CurrentCharSlot);
			int ixButton = tBaseChar.SlotComboIndex[i];
			if(ixButton != 0)
			{
				Button_Slot[i].Init(true);
				
				UpdateCurrentCharSlotInfo(i);
			}
			else
			{
				Button_Slot[i].SetProbability(0.0f);
			}
		}
	}

	/// <summary>
	/// Returns early, keeping the earlier values, when the current slot has no player or no base
	/// info. The stats come from thisStackInfo and the level comes from the base info.
	/// </summary>
	void SetMyCharInfo()
	{
		BattleObject tChar = Singleton<MyCharacter>.Instance.GetPlayer(Singleton<MyPvpInfo>.Instance.CurrentCharSlot);
		if(tChar == null) return;

		ObjectDefine.BaseCharacterInfo tBaseInfo = tChar.thisBaseCharInfo;
		if(tBaseInfo == null) return;
		
		m_spriteSelectChar.spriteName = tChar.DBInfo.strIconName;
		m_labelCharLv.text = Helper.GetAppendString("LV  {0}", tBaseInfo.Level.ToString("#,##0"));
		m_labelCharHp.text = tChar.thisStackInfo.MaxHp.ToString("#,##0");
		m_labelCharAtkU.text = tChar.thisStackInfo.AtkUp.ToString("#,##0");
		m_labelCharAtkL.text = tChar.thisStackInfo.AtkDown.ToString("#,##0");
		m_labelCharDefU.text = tChar.thisStackInfo.DefUp.ToString("#,##0");
		m_labelCharDefL.text = tChar.thisStackInfo.DefDown.ToString("#,##0");

		m_buttonSelChange.gameObject.SetActive(false);
		// The change button appears only when a slot beyond slot 0 is open. Its sprite previews
		// the next character, using the same wrap as OnClick_CharChange. For example, LastOpenSlot
		// 2 and current slot 2 give 3, which wraps to 0.
		if(Singleton<MyCharacter>.Instance.LastOpenSlot > 0)
		{
			m_buttonSelChange.gameObject.SetActive(true);

			int switchSlot = Singleton<MyPvpInfo>.Instance.CurrentCharSlot + 1;
			if(switchSlot > Singleton<MyCharacter>.Instance.LastOpenSlot)
				switchSlot = 0;
			BattleObject switchChar = Singleton<MyCharacter>.Instance.GetPlayer(switchSlot);
			if(switchChar != null)
			{
				m_buttonSelChange.normalSprite = switchChar.DBInfo.strIconName;
			}
		}
	}

	void InitTargetInfo()
	{
		m_labelSearchTargetNick.text = Helper.GetUIString("Pvp_NotSearchInfo");
		m_transSearchTargetInfo.gameObject.SetActive(false);
		m_spriteSearchRank.spriteName = string.Empty;
		m_spriteSearchTraget.spriteName = string.Empty;
		m_labelTargetGetGold.text = "0";
		m_labelTargetGetPowder.text = "0";
		
		m_labelTargetGetRankGold.text = "0";
		m_labelTargetGetRankPowder.text = "0";
		m_buttonStart.isEnabled = false;
	}

	/// <summary>
	/// Search is enabled only when Slot0's combo info exists and is at its maximum rate.
	/// </summary>
	public void SetSearchButton()
	{
		ComboSlotInfo tSlotInfo = Singleton<MyAccount>.Instance.GetPvpComboSlotInfo(GameDefine.e_ComboBoxSlotType.Slot0);
		if(tSlotInfo != null && tSlotInfo.IsMaxRate)
		{
			m_buttonSearch.isEnabled = true;
		}
		else
		{
			m_buttonSearch.isEnabled = false;
		}
	}

	/// <summary>
	/// Reads the search result stored in MyPvpInfo and returns without change when there is no
	/// target. The target's Rank is cast to e_LeagueType to pick the rank icon. The character icon
	/// comes from the table record for the target's TableIdx.
	/// </summary>
	public void SetTargetInfo()
	{
		PvpDefine.PvpTargetInfo tTargetInfo = Singleton<MyPvpInfo>.Instance.PvpTargetInfo;
		if(tTargetInfo == null) return;

		m_transSearchTargetInfo.gameObject.SetActive(true);

		m_spriteSearchRank.spriteName = Singleton<MyPvpInfo>.Instance.GetRankIconName((PvpDefine.e_LeagueType)tTargetInfo.Rank);
		string strNick = Helper.GetAppendString("[  {0}  ]",tTargetInfo.NickName);
		m_labelSearchTargetNick.text = strNick;
		m_labelTargetGetGold.text = tTargetInfo.PillageGold.ToString("#,##0");
		m_labelTargetGetPowder.text = tTargetInfo.PillagePowder.ToString("#,##0");;

		m_labelTargetGetRankGold.text = tTargetInfo.BaseRewardGold.ToString("#,##0");
		m_labelTargetGetRankPowder.text = tTargetInfo.BaseRewardPowder.ToString("#,##0");;
		
		m_labelSearchTargetLevel.text = Helper.GetAppendString("LV  {0}", tTargetInfo.CharInfo.Level.ToString("#,##0"));
		m_labelSearchTargetScore.text = Helper.GetAppendString("SCORE  {0}", tTargetInfo.Point.ToString("#,##0"));

		DBDefine.CharacterInfo tRecord = Singleton<TableManager>.Instance.GetCharacterInfo(tTargetInfo.CharInfo.TableIdx);
		m_spriteSearchTraget.spriteName = tRecord.strIconName;

		m_buttonStart.isEnabled = true;
	}

	public void OnClick_Search()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// While a shield is active the search is not sent, and the battle popup's shield view is
		// shown instead.
		if(Singleton<MyAccount>.Instance.ShieldTime > 0.0f)
		{
			if(UI.BattlePopup != null) UI.BattlePopup.SetActiveShield();
		}
		else
		{
			Singleton<NetworkManager>.Instance.Send_PvpSearch();
			// Start stays disabled until the search reply arrives; SetTargetInfo fills in the target
			// later.
			m_buttonStart.isEnabled = false;
			
			GoogleAnalyticsController.Instance.EventLog("PVP", "PVP", "Search", 1);
		}
	}

	public void OnClick_Start()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// The panel is hidden right after the start request is sent; no reply is awaited here.
		Singleton<NetworkManager>.Instance.Send_PvpStart();
		thisTransform.gameObject.SetActive(false);

		GoogleAnalyticsController.Instance.EventLog("PVP", "PVP", "Start", 1);
	}

	public void OnClick_Close()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		thisTransform.gameObject.SetActive(false);
	}

	public void OnClick_CharChange()
	{
		
		// Moves to the next open character slot and wraps past LastOpenSlot back to 0. Only the
		// character section is redrawn, and Start stays off until SetTargetInfo runs again.
		int switchSlot = Singleton<MyPvpInfo>.Instance.CurrentCharSlot + 1;
		if(switchSlot > Singleton<MyCharacter>.Instance.LastOpenSlot)
			switchSlot = 0;

		Singleton<SoundManager>.Instance.UIClickSound();

		Singleton<MyPvpInfo>.Instance.SetCurrentCharSlot(switchSlot);
		m_buttonStart.isEnabled = false;

		SetMyCharInfo();

		GoogleAnalyticsController.Instance.EventLog("PVP", "PVP", "ChangeChange", 1);
	}

	/// <summary>
	/// Slot must be 0 to 4. The analytics label prefixes the index, so slot 2 logs "2SlotRateUp".
	/// </summary>
	public void SetComboSlotRate(int Slot, float Rate)
	{
		Button_Slot[Slot].SetProbability(Rate);
		GoogleAnalyticsController.Instance.EventLog("PVP", "PVP", Slot + "SlotRateUp", 1);
	}
	
	/// <summary>
	/// Nothing changes when the account has no info for this index. Buttons of max-rate slots are
	/// disabled, and upgradability is settled before the upgrade cost is shown.
	/// </summary>
	public void UpdateCurrentCharSlotInfo(int ixSlot)
	{
		ComboSlotInfo tSlotInfo = Singleton<MyAccount>.Instance.GetPvpComboSlotInfo((GameDefine.e_ComboBoxSlotType)ixSlot);
		
		if(tSlotInfo != null)
		{
			Button_Slot[ixSlot].SetProbability(tSlotInfo.UseRate);
			Button_Slot[ixSlot].isEnabled = !tSlotInfo.IsMaxRate;
			
			UpdateUpgradableSlot(ixSlot);
			
			Button_Slot[ixSlot].SetUpgradeGold(tSlotInfo.UpgradeGold, tSlotInfo.IsMaxRate);
		}
	}

	/// <summary>
	/// A slot is upgradable only when the previous slot is at max rate, the slot itself is below
	/// max, and its UpgradeGold is at most the account's gold. Slot 0 has no previous slot to
	/// check. For example, a cost of 500 with 499 gold is not upgradable.
	/// </summary>
	public void UpdateUpgradableSlot(int ixSlot)
	{
		if(ixSlot > 0)
		{
			ComboSlotInfo tPreSlot = Singleton<MyAccount>.Instance.GetPvpComboSlotInfo((GameDefine.e_ComboBoxSlotType)(ixSlot-1));
			if(tPreSlot.IsMaxRate == false)
			{
				Button_Slot[ixSlot].SetUpgradable(false);
				return;
			}
		}
		
		ComboSlotInfo tSlotInfo = Singleton<MyAccount>.Instance.GetPvpComboSlotInfo((GameDefine.e_ComboBoxSlotType)ixSlot);
		if(tSlotInfo != null)
		{
			bool isUpgradable = !tSlotInfo.IsMaxRate && tSlotInfo.UpgradeGold <= Singleton<MyAccount>.Instance.Money_Gold;
			
			Button_Slot[ixSlot].SetUpgradable(isUpgradable);
		}
	}

	/// <summary>
	/// Refreshes the enabled state, upgradability and cost for all five slots, but leaves the
	/// probabilities alone. It expects the account to return slot info for every index.
	/// </summary>
	public void InitUpgradeGold(GameDefine.e_SceneType SceneType)
	{
		for(int ixSlot = 0; ixSlot < 5; ++ixSlot)
		{
			ComboSlotInfo tSlotInfo = Singleton<MyAccount>.Instance.GetPvpComboSlotInfo((GameDefine.e_ComboBoxSlotType)ixSlot);
			Button_Slot[ixSlot].isEnabled = !tSlotInfo.IsMaxRate;
			
			UpdateUpgradableSlot(ixSlot);
			
			Button_Slot[ixSlot].SetUpgradeGold(tSlotInfo.UpgradeGold, tSlotInfo.IsMaxRate);
		}
	}

	/// <summary>
	/// Does nothing if the shield sprite was not found. When ShieldTime is zero or less, the shield
	/// sprite is hidden.
	/// </summary>
	public void SetSheildInfo()
	{
		if(m_spriteShield == null)
			return;

		if(Singleton<MyAccount>.Instance.ShieldTime > 0.0f)
		{
			m_spriteShield.gameObject.SetActive(true);

			// Each unit is integer-divided down: 90000 gives "1d", 5400 gives "1h" and 90 gives
			// "1m". Exactly 86400 fails the strict check and shows "24h".
			if(Singleton<MyAccount>.Instance.ShieldTime > (60.0f * 60.0f * 24.0f))
			{
				int nDay = (int)(Singleton<MyAccount>.Instance.ShieldTime)/ (60 * 60 * 24);
				m_labelShield.text = Helper.GetAppendString("{0}d", nDay.ToString("#,##0"));
			}
			else if(Singleton<MyAccount>.Instance.ShieldTime > (60.0f * 60.0f))
			{
				int nHour = (int)(Singleton<MyAccount>.Instance.ShieldTime)/ (60 * 60);
				m_labelShield.text = Helper.GetAppendString("{0}h", nHour.ToString("0"));
			}
			else if(Singleton<MyAccount>.Instance.ShieldTime > 60.0f)
			{
				int nMin = (int)(Singleton<MyAccount>.Instance.ShieldTime)/ (60);
				m_labelShield.text = Helper.GetAppendString("{0}m", nMin.ToString("0"));
			}
			else if(Singleton<MyAccount>.Instance.ShieldTime > 1.0f)
			{
				// Above one second, whole seconds are shown, so 30.4 gives "30s". At or below one
				// second, one decimal is kept, so 0.5 gives "0.5s".
				m_labelShield.text = Helper.GetAppendString("{0}s", Singleton<MyAccount>.Instance.ShieldTime.ToString("0"));
			}
			else
			{
				m_labelShield.text = Helper.GetAppendString("{0}s", Singleton<MyAccount>.Instance.ShieldTime.ToString("0.0"));
			}
		}
		else
		{
			m_spriteShield.gameObject.SetActive(false);
		}
	}
}
