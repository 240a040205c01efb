/*
 * Holds the signed-in account's state as a singleton that survives scene loads: identity, currency
 * balances, tickets, auto-sell settings, combo slot rates for normal and PvP play, and a shield
 * countdown. Currency setters compare the new value with the old one to choose between a gain
 * effect and a plain money UI refresh, and every gold change also refreshes the five battle slot
 * displays. Combo slot entries must be filled through the Set…ComboSlotInfo methods before the
 * rate checks or the upgrade path read them. Slot upgrades and account switches end in
 * NetworkManager requests, while the shield countdown and max-upgrade animation run as coroutines
 * on this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyAccount : Singleton<MyAccount> 
{
	/// <summary>
	/// Handle to the running shield countdown, kept so that SetShieldTime can stop it before
	/// starting another.
	/// </summary>
	private Coroutine m_coroutine_ShieldTime = null;

	public string UserUID { get; private set; }
	public string Nickname { get; private set; }
	public long Cash { get; private set; }			//다이아
	public long Money_Gold { get; private set; }			//골드
	public long Money_Powder { get; private set; }			//정신가루
	public long Money_Essence { get; private set; }			//고대코인
	public int Cost { get; private set; }			//코스트(유틸리티 포인트)
    public int HardCoreTicket { get; private set; }			//강화 하드 스킬북
    public int TotalTimeleapCount { get; private set; }  // 차원우물 총 입장 횟수.

	public BattleModeInfo BattleHardInfo = null;		//차원우물 하드 정보
	public BattleModeInfo BattleNormalInfo = null;	//차원우물 노말 정보

	/// <summary>
	/// Indexed by the integer value of e_ComboBoxSlotType; entries stay null until SetComboSlotInfo
	/// fills them.
	/// </summary>
	private ComboSlotInfo[] ComboSlotInfos = new ComboSlotInfo[5];		//슬롯 확률

	private ComboSlotInfo[] PvpComboSlotInfo = new ComboSlotInfo[5];


	//////////////////////////////////////////////////////////
	private AutoSellInfo m_AutoSellInfo = new AutoSellInfo();

	public bool IsAutoSell { get { return m_AutoSellInfo.bAutoSell; } }
	/// <summary>
	/// A grade of -1 means auto-sell is locked; grade 0 counts as unlocked here even though
	/// SetAutoSell keeps bAutoSell false for it.
	/// </summary>
	public bool UseAutoSell { get { return m_AutoSellInfo.SelectedGrade >= 0; } }

	public int GetAutoSellGrade()
	{
		return m_AutoSellInfo.SelectedGrade;
	}

	/// <summary>
	/// Only a grade above 0 can turn auto-sell on, and then only if bApply is true; grade 0 or
	/// below always turns it off.
	/// </summary>
	public void SetAutoSell(int SellGrade, bool bApply = true)
	{
		m_AutoSellInfo.SelectedGrade = SellGrade;

		if( SellGrade > 0 )
		{
			m_AutoSellInfo.bAutoSell = bApply;
		}
		else
		{
			m_AutoSellInfo.bAutoSell = false;
		}
	}

	/// <summary>
	/// Unlocks auto-sell from the highest normal stage reached. For example, floor 120 with grade
	/// -1 sets grade 1 without applying it and shows the unlock dialog once. An existing grade of 3
	/// is left alone, and any floor below 101 resets the grade to -1.
	/// </summary>
	public void UpdateUnlockAutoSell()
	{
		int Floor = Helper.ConvertFloorFromStage(BattleNormalInfo.MaxLevel);

		if( Floor >= 101 )
		{
			if( UseAutoSell == false )
			{
				// 첫 도달
				SetAutoSell(1, false);

				UI.Panel_Dialog.SetInfo("", Helper.GetUIString("Reward_Unlock_AutoSell"), true);
			}
		}
		else
		{
			SetAutoSell(-1);
		}
	}
	//////////////////////////////////////////////////////////

    public bool IsHardCoreTicketAlert { get; set; }


	public override void Release()
	{
		base.Release();
	}

	public override void Init()
	{
		// Release runs before base.Init, so calling Init again starts from a released state. Fresh
		// BattleModeInfo objects replace any old ones.
		Release();
		base.Init();

		thisGameObject.name = "MyAccount";		// 이름세팅. 없으면 (clone)이라 붙음
		// Keeps this account object alive across scene changes.
		DontDestroyOnLoad( thisGameObject );
		
		Nickname = string.Empty;
		BattleHardInfo = new BattleModeInfo();
		BattleNormalInfo = new BattleModeInfo();
	}
	public void SetUserUID( string UID )
	{
		UserUID = UID;
		MyPlayerPrefs.SaveUserId(UserUID);
	}
	public void SetNickName( string Nick )
	{
		Nickname = Nick;
	}
	/// <summary>
	/// Takes an absolute balance. For example, going from 100 to 150 gives Add 50 and plays the
	/// diamond gain effect, while going from 150 to 120 only refreshes the displayed amounts.
	/// </summary>
	public void SetCash( long Cash, int EffectIndex = 2 )
	{
		long Add = Cash - this.Cash;
		this.Cash = Cash;

		if( UI.MoneyUI != null )
		{
			if( Add > 0 )
				UI.MoneyUI.AddMoneyEffect( ItemDefine.e_MoneyType.Diamond, EffectIndex );
			else
				UI.MoneyUI.UpdateMoney();
		}
	}
	public void AddCash( long Add, int EffectIndex = 2 )
	{
		// Zero or negative amounts are ignored, so no effect plays for them.
		if( Add <= 0 )
			return;

		Cash += Add;

		if( UI.MoneyUI != null )
		{
			UI.MoneyUI.AddMoneyEffect( ItemDefine.e_MoneyType.Diamond, EffectIndex );
		}
	}
	public void ReduceCash( long Reduce )
	{
		Cash -= Reduce;
		if( UI.MoneyUI != null )
			UI.MoneyUI.UpdateMoney();
	}

	/// <summary>
	/// Same old-versus-new comparison as SetCash. Slot upgrades are paid in gold, so all five
	/// battle slots then re-evaluate whether they can be upgraded.
	/// </summary>
	public void SetGold( long Gold, int EffectIndex = 2 )
	{
		long Add = Gold - Money_Gold;
		Money_Gold = Gold;

		if( UI.MoneyUI != null )
		{
			if( Add > 0 )
				UI.MoneyUI.AddMoneyEffect( ItemDefine.e_MoneyType.Gold, EffectIndex );
			else
				UI.MoneyUI.UpdateMoney();
		}

		if( UI.Battle != null )
		{
			// The loop bound of 5 matches the five combo slot entries.
			for(int i = 0; i < 5; ++i)
				UI.Battle.UpdateUpgradableSlot( i );
		}
	}
	public void AddGold( long Add, int EffectIndex = 2 )
	{
		if( Add <= 0 )
			return;

		Money_Gold += Add;
		if( UI.MoneyUI != null )
		{
			UI.MoneyUI.AddMoneyEffect( ItemDefine.e_MoneyType.Gold, EffectIndex );
		}

		if( UI.Battle != null )
		{
			for(int i = 0; i < 5; ++i)
				UI.Battle.UpdateUpgradableSlot( i );
		}
	}
	public void ReduceGold( long Reduce )
	{
		Money_Gold -= Reduce;
		if( UI.MoneyUI != null )
		{
			UI.MoneyUI.UpdateMoney();
		}

		if( UI.Battle != null )
		{
			for(int i = 0; i < 5; ++i)
				UI.Battle.UpdateUpgradableSlot( i );
		}
	}

	public void SetMoneyPowder( long MoneyPowder, int EffectIndex = 2 )
	{
		long Add = MoneyPowder - Money_Powder;
		Money_Powder = MoneyPowder;

		if( UI.MoneyUI != null )
		{
			if( Add > 0 )
				UI.MoneyUI.AddMoneyEffect( ItemDefine.e_MoneyType.PsyPowder, EffectIndex );
			else
				UI.MoneyUI.UpdateMoney();
		}
	}
	public void AddMoneyPowder( long Add, int EffectIndex = 2 )
	{
		if( Add <= 0 )
			return;

		Money_Powder += Add;
		if( UI.MoneyUI != null )
		{
			UI.MoneyUI.AddMoneyEffect( ItemDefine.e_MoneyType.PsyPowder, EffectIndex );
		}
	}
	public void ReduceMoneyPowder( long Reduce )
	{
		Money_Powder -= Reduce;
		if( UI.MoneyUI != null )
			UI.MoneyUI.UpdateMoney();
	}

	/// <summary>
	/// Essence, cost and the hard-core ticket count change only the stored value and do not touch
	/// the money UI.
	/// </summary>
	public void SetMoneyEssence( long MoneyEssence )
	{
		Money_Essence = MoneyEssence;
	}
	public void AddMoneyEssence( long Add )
	{
		Money_Essence += Add;
	}
	public void ReduceMoneyEssence( long Reduce )
	{
		Money_Essence -= Reduce;
	}
	public void SetCost( int Cost )
	{
		this.Cost = Cost;
	}
	public void AddCost( int Add )
	{
		Cost += Add;
	}
	public void ReduceCost( int Reduce )
	{
		Cost -= Reduce;
	}
	/// <summary>
	/// With IsCheck, the alert is raised only when the new count is larger than the current one;
	/// this method never clears it.
	/// </summary>
	public void SetHardCoreTicket( int Ticket, bool IsCheck=false )
	{
		if( IsCheck && HardCoreTicket < Ticket )
			IsHardCoreTicketAlert = true;
		HardCoreTicket = Ticket;
	}
	public void AddHardCoreTicket( int Add )
	{
		HardCoreTicket += Add;
		// The alert is set on every call, whatever the sign of Add.
		IsHardCoreTicketAlert = true;
	}
	public void SetTotalTimeleapCount( int Count )
	{
		TotalTimeleapCount = Count;
	}
	/// <summary>
	/// Reads IsMaxRate on all five entries, so every entry must already be set; a null entry throws
	/// a NullReferenceException.
	/// </summary>
	public bool IsAllComoboMaxRate()
	{
		int MaxCount = 0;
		for(int i = 0; i < 5; ++i)
		{
			if( ComboSlotInfos[i].IsMaxRate == true )
				++MaxCount;
		}
		return MaxCount == 5;
	}
	public bool IsAllPVPComboMaxRate()
	{
		int MaxCount = 0;
		for(int i = 0; i < 5; ++i)
		{
			if( PvpComboSlotInfo[i].IsMaxRate == true )
				++MaxCount;
		}
		return MaxCount == 5;
	}
	/// <summary>
	/// Counts maxed slots against Num. Num of 0 or less is always true, and anything above 5 is
	/// always false.
	/// </summary>
	public bool HaveComoboMaxRate( int Num )
	{
		int MaxCount = 0;
		for(int i = 0; i < 5; ++i)
		{
			if( ComboSlotInfos[i].IsMaxRate == true )
				++MaxCount;
		}

		if( MaxCount >= Num )
			return true;
		return false;
	}
	public bool HavePVPComboMaxRate( int Num )
	{
		int MaxCount = 0;
		for(int i = 0; i < 5; ++i)
		{
			if( PvpComboSlotInfo[i].IsMaxRate == true )
				++MaxCount;
		}

		if( MaxCount >= Num )
			return true;
		return false;
	}
	/// <summary>
	/// Creates the entry on first use and then overwrites rate and price. Only the normal-mode
	/// version pushes the rate to MyCharacter's skill slot.
	/// </summary>
	public void SetComboSlotInfo( GameDefine.e_ComboBoxSlotType Type, float Prob, int Price )
	{
		if( ComboSlotInfos[(int)Type] == null )
		{
			ComboSlotInfos[(int)Type] = new ComboSlotInfo();
		}
		ComboSlotInfos[(int)Type].SetUseRate(Prob);
		ComboSlotInfos[(int)Type].SetUpgradeGold(Price);

		Singleton<MyCharacter>.Instance.UpdateSkillSlotRate( Type, Prob );
	}
	public ComboSlotInfo GetComboSlotInfo( GameDefine.e_ComboBoxSlotType Type )
	{
		return ComboSlotInfos[(int)Type];
	}

	public void SetPvpComboSlotInfo( GameDefine.e_ComboBoxSlotType Type, float Prob, int Price )
	{
		if( PvpComboSlotInfo[(int)Type] == null )
		{
			PvpComboSlotInfo[(int)Type] = new ComboSlotInfo();
		}
		PvpComboSlotInfo[(int)Type].SetUseRate(Prob);
		PvpComboSlotInfo[(int)Type].SetUpgradeGold(Price);
	}
	public ComboSlotInfo GetPvpComboSlotInfo( GameDefine.e_ComboBoxSlotType Type )
	{
		return PvpComboSlotInfo[(int)Type];
	}

	/// <summary>
	/// True only once all five PvP entries have been created by SetPvpComboSlotInfo.
	/// </summary>
	public bool IsPvpComboInfo()
	{
		if( PvpComboSlotInfo[0] != null && PvpComboSlotInfo[1] != null && PvpComboSlotInfo[2] != null && PvpComboSlotInfo[3] != null && PvpComboSlotInfo[4] != null )
			return true;

		return false;
	}
	
	private int GetGoldCostSlotProbabilityTable( int ixSlot, int Rate, bool IsPvp )
	{
		return Singleton<TableManager>.Instance.GetSlotBoxGold(Rate, ixSlot, IsPvp);
	}

	/// <summary>
	/// Returns false without sending anything if the character's combo index for the slot is 0, the
	/// slot is already maxed, or gold is short. An UpgradeGold of 0 is treated as not yet known and
	/// is looked up from the table at the truncated current rate. This method does not deduct gold
	/// from Money_Gold.
	/// </summary>
	public bool UpdateGoldCostSlotProbability( int ixSlot, bool bMax, bool IsPvp )
	{
        ObjectDefine.BaseCharacterInfo CharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
        if(CharInfo.SlotComboIndex[ixSlot] == 0)
            return false;

		if( IsPvp == false )
		{
			if( ComboSlotInfos[ixSlot].IsMaxRate )
				return false;
			if( ComboSlotInfos[ixSlot].UpgradeGold == 0 )
				ComboSlotInfos[ixSlot].SetUpgradeGold( GetGoldCostSlotProbabilityTable( ixSlot, (int)ComboSlotInfos[ixSlot].UseRate, IsPvp ) );
		}
		else
		{
			if( PvpComboSlotInfo[ixSlot].IsMaxRate )
				return false;
			if( PvpComboSlotInfo[ixSlot].UpgradeGold == 0 )
				PvpComboSlotInfo[ixSlot].SetUpgradeGold( GetGoldCostSlotProbabilityTable( ixSlot, (int)PvpComboSlotInfo[ixSlot].UseRate, IsPvp ) );
		}

		//비용.
		int UseGold = (IsPvp ? PvpComboSlotInfo[ixSlot].UpgradeGold : ComboSlotInfos[ixSlot].UpgradeGold);

		//골드 부족 확인
		if( UseGold > Money_Gold )
			return false;

		//콤보박스 슬롯 강화
		if( bMax )
		{
			float curRate = ( IsPvp? PvpComboSlotInfo[ixSlot].UseRate : ComboSlotInfos[ixSlot].UseRate);

			// The max path sums table costs for every rate step from one above the current rate up
			// to 90. For example, rate 40 starts at 41; if the running total first exceeds gold at
			// i = 55, end becomes 54. If it never does, end stays 90.
			float start = Mathf.Clamp(curRate + 1f, 0f, 90f);

			float end = 90f;
			for (int i = (int)start; i <= 90; i++)
			{
				UseGold += GetGoldCostSlotProbabilityTable(ixSlot, i, IsPvp);

				if (UseGold > Money_Gold)
				{
					end = i - 1;
					break;
				}
			}

			// With bMax, the request goes out only after the animation finishes, from inside the
			// coroutine.
			StartCoroutine( Coroutine_ComboSlotMaxLvUp( ixSlot, start, end, IsPvp ) );
		}
		else
		{
			ComboSlotLvUp(ixSlot, IsPvp);
		}

		return true;
	}
	
	/// <summary>
	/// Sends a single-step upgrade (flag false); only normal mode shows a system message.
	/// </summary>
	void ComboSlotLvUp( int Slot, bool IsPvp )
	{
		//콤보박스 슬롯 강화
		if( IsPvp )
		{
			Singleton<NetworkManager>.Instance.Send_PvpComboSlotLvUp( Slot, false );
		}
		else
		{
			Singleton<NetworkManager>.Instance.Send_SlotLevelUp( Slot, false );

			if( UI.Panel_SysMsg != null )
				UI.Panel_SysMsg.ShowMessage( Helper.GetUIString("Combo_Up") );
		}
	}

	/// <summary>
	/// Animates the displayed rate for about 0.1 seconds. Each frame adds (End - Start) * dt / 0.1,
	/// so the per-frame steps sum to roughly End - Start. For example, Start 41 and End 54 with dt
	/// 0.02 add 2.6 per frame. The max-upgrade request (flag true) is sent afterwards.
	/// </summary>
	IEnumerator Coroutine_ComboSlotMaxLvUp( int Slot, float Start, float End, bool IsPvp )
	{
		float fTime = 0.1f;
		float fTempTime = fTime;
		float curRate = Start;
		while( fTime >= 0.0f )
		{
			fTime -= (Time.smoothDeltaTime);

			float addRate = (End - Start) * Time.smoothDeltaTime / fTempTime;

			curRate += addRate;

			if( IsPvp )
			{
				if( UI.Pvp != null )
					UI.Pvp.SetComboSlotRate( Slot, curRate );
			}
			else
			{
				if( UI.Battle != null )
					UI.Battle.SetComboSlotProp( Slot, curRate );
			}

			yield return null;
		}

		if( IsPvp )
		{
			Singleton<NetworkManager>.Instance.Send_PvpComboSlotLvUp( Slot, true );
		}
		else
		{
			Singleton<NetworkManager>.Instance.Send_SlotLevelUp( Slot, true );

			if( UI.Panel_SysMsg != null )
				UI.Panel_SysMsg.ShowMessage( Helper.GetUIString("Combo_Max_Up") );
		}
	}

	public void AccountOverride( string OtherUUID )
	{
		// The UUID is stored even when no dialog panel exists, so that Account_Recovery can use it
		// later.
		OtherAccountUUID = OtherUUID;

		if( UI.Panel_Dialog != null )
		{
            string Content = Helper.GetUIString("Account_Override");
            string Btn_L = Helper.GetUIString("Account_Recovery");
            string Btn_R = Helper.GetUIString("Account_CurrentOverride");

			UI.Panel_Dialog.SetInfo( string.Empty, Content, false);
			UI.Panel_Dialog.SetButtonLabel(Btn_L, Btn_R);
			// Button 0 (left) switches to the other account; button 1 (right) asks the server to
			// override with the current one.
			UI.Panel_Dialog.AddOnClickEvent(0, new EventDelegate.Callback(Account_Recovery));
			UI.Panel_Dialog.AddOnClickEvent(1, new EventDelegate.Callback(Account_Connect));
		}
	}

	string OtherAccountUUID = string.Empty;
	public void Account_Recovery() 
	{
		// Character and buff state are cleared before the UID is switched and the login request is
		// sent for the other account.
		Singleton<MyCharacter>.Instance.Clear();
  		Singleton<MyBuffInfo>.Instance.AllBuffClear();
		SetUserUID( OtherAccountUUID );
		
		Singleton<NetworkManager>.Instance.Send_Login();
	}

	public void Account_Connect() 
	{
		Singleton<NetworkManager>.Instance.Send_OverrideAuth();
    }

	public float ShieldTime { get; private set; }

	public void SetShieldTime( float Time )
	{
		// Stopping the old countdown first keeps two coroutines from subtracting from ShieldTime
		// at once.
		if( m_coroutine_ShieldTime != null )
		{
			StopCoroutine( m_coroutine_ShieldTime );
			m_coroutine_ShieldTime = null;
		}

		ShieldTime = Time;
		if( UI.Battle != null )
			UI.Battle.SetSheildInfo();
		if(UI.Pvp)
			UI.Pvp.SetSheildInfo ();

		// 쉴드 시간이 0 초과면 코루틴 시작
		if(ShieldTime > 0.0f)
			m_coroutine_ShieldTime = StartCoroutine( Coroutine_ShieldTime() );
	}

	IEnumerator Coroutine_ShieldTime()
	{
		float lastTime = Time.realtimeSinceStartup;
		float deltaT = 0.0f;
		while( ShieldTime > 0.0f ) 
		{
			// The update interval shrinks as the remaining time drops: hourly above a day, every
			// minute above an hour, every second above a minute, then every frame.
			if( ShieldTime > (60 * 60 * 24) ) 
				yield return new WaitForSeconds(3600);
			else if( ShieldTime > 3600 ) 
				yield return new WaitForSeconds(60);
			else if( ShieldTime > 60 ) 
				yield return new WaitForSeconds(1.0f);
			else
				yield return null;

			// Subtracts the real time that actually passed, measured with realtimeSinceStartup,
			// rather than the requested wait. For example, 7200 left, a 60-second wait and 60 real
			// seconds give 7140.
			deltaT = Time.realtimeSinceStartup - lastTime;
			ShieldTime -= deltaT;
			lastTime = Time.realtimeSinceStartup;

			if( UI.Battle != null )
				UI.Battle.SetSheildInfo();
			if( UI.Pvp )
				UI.Pvp.SetSheildInfo ();
		}

		// The loop can overshoot below zero, so the value is pinned to 0 before the final UI
		// refresh.
		ShieldTime = 0.0f;
		if( UI.Battle != null )
			UI.Battle.SetSheildInfo();
		if( UI.Pvp )
			UI.Pvp.SetSheildInfo ();
	}
}
