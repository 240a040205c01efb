/*
 * Holds a battle object's derived stats and its two hit-point pools, and keeps the HP panels in
 * step with them. SetStackInfo rebuilds everything from a level and a table index. It computes
 * base stats with level-rank bonuses, then attack, defense, HP, speed and critical values, and
 * finally adds passive and equipment bonuses on top of the Char* base copies. The passive-buff
 * methods and UpdatePassiveStat later recompute single values from those same Char* bases. HP
 * changes use NonBattleHp when a player is outside the Battle scene type and Hp otherwise, and
 * damage also drains a stun gauge sized from MaxHp.
 */
namespace ObjectDefine
{
    public class CharacterStackInfo
    {
        public int Level;

        /// <summary>
        /// The Char* fields hold values before passives and equipment; the unprefixed fields
        /// further down are the effective values built from them.
        /// </summary>
        public long CharMaxHp;
        public ulong CharAtkUp;
        public ulong CharDefUp;
        public ulong CharAtkDown;
        public ulong CharDefDown;
        public float       Str;
        public float       Dex;
        public float       Dur;
        public float       Luc;
        public float       fCharEvaup;
        public float       fCharEvadn;
        public float       fSpdatk;
        public float       fSpdWalk;
        public float       fSpdRun;
        public float       fCharCritical;
        public float       fCharDoubleCritical;
        public long        CharHpRecovery;

        /// <summary>
        /// Filled once by the constructor from the PvP table.
        /// </summary>
        public float       fPvpEvaup;
        public float       fPvpEvadn;
        public float       fPvpCri;
        public float       fPvpDoubleCri;


        public float       AggressiveValue;

        /// <summary>
        /// Stun gauge: damage lowers StunValue from MaxStunValue, and reaching zero stuns the
        /// owner.
        /// </summary>
        private float      StunValue;
        private float      MaxStunValue;

        private BattleObject m_OwnerObject;

        public ulong      AtkUp;
        public ulong      AtkDown;
        public ulong      DefUp;
        public ulong      DefDown;

		public long       Hp;
        public long       MaxHp;

        public float      fEvaup;
        public float      fEvadn;
        public float      fCritical;
        public float      fDoubleCritical;

        /// <summary>
        /// HP for a player outside the Battle scene type, kept apart from Hp, which the battle
        /// scene uses.
        /// </summary>
        public long       NonBattleHp;

        /// <summary>
        /// Realtime timestamp of the last regeneration tick in UpdateStats; it starts at zero.
        /// </summary>
        private float      fUnitStartTime;

        public CharacterStackInfo(BattleObject OwnerObject)
        {
            m_OwnerObject = OwnerObject;   

            DBDefine.PvpInfo PvpInfo = Singleton<TableManager>.Instance.GetPvpInfo();
            fPvpEvaup = PvpInfo.fUpperGuardRate;
            fPvpEvadn = PvpInfo.fLowGuardRate;
            fPvpCri = PvpInfo.fCriRate;
            fPvpDoubleCri = PvpInfo.fDoubleCriRate;
        }

        public void UpdateEva()
        {
            DBDefine.StatsVarInfo Stat = Singleton<TableManager>.Instance.GetStatsInfo(m_OwnerObject.GetStatDBIndex());
            // Base evasion is the table variable times the skill controller's total slot rate.
            // Equipment guard is added only when the owner has base-character info.
            float FullSlot = m_OwnerObject.thisSkillCtrl.GetTotalSlotRate();
            fCharEvaup = Stat.fEvaupvar * FullSlot;
            fCharEvadn = Stat.fEvadnvar * FullSlot;

            float Evaup = Stat.fEvaupvar * (Dex + Luc);
            float Evadn = Stat.fEvadnvar * (Dex + Luc);

            fEvaup = fCharEvaup;
            fEvadn = fCharEvadn;

            if (m_OwnerObject.thisBaseCharInfo != null)
            {
                fEvaup += m_OwnerObject.thisBaseCharInfo.EquipStatInfo.TotalUpGuard;
                fEvadn += m_OwnerObject.thisBaseCharInfo.EquipStatInfo.TotalLoGuard;
            }

            Helper.LogFormat("Evaup:{0}, Evadn:{1}, Name:{2}", fEvaup, fEvadn, Singleton<TableManager>.Instance.GetStringInfo(m_OwnerObject.DBInfo.iObjectName));
        }

        public void SetStackInfo(int nLevel, int StatIndex, BaseCharacterInfo CharInfo = null, bool bInitHp = true)
        {
			Level = nLevel;

			DBDefine.CharStatsBasicInfo StatBasic = Singleton<TableManager>.Instance.GetStatBasicInfo(StatIndex);
            if (StatBasic == null)
            {
                // An unknown stat index falls back to row 1, and the later StatsVarInfo lookup
                // uses that same fallback index.
                StatIndex = 1;
                StatBasic = Singleton<TableManager>.Instance.GetStatBasicInfo(StatIndex);
                Helper.LogFormat("GetStatsInfo({0}) is null.", StatIndex);
            }
			DBDefine.StatBalanceInfo StatBalance = Singleton<TableManager>.Instance.GetStatBalanceInfo();

			// Each rank counts the whole bonus intervals the level has passed. With iBonusLv0 at
			// 10, level 25 gives rank 2, so that tier's bonus term counts twice.
			int nRank0 = Level / StatBalance.iBonusLv0;
			int nRank1 = Level / StatBalance.iBonusLv1;
			int nRank2 = Level / StatBalance.iBonusLv2;

			// Each stat is base + increment × level, plus, for each of three tiers, rank ×
			// (RankVar × Level^ExpoVar + ConsVar). For example, base 10, increment 2 and level 5
			// give 20 before the bonuses.
			Str = StatBasic.iStrBas + StatBasic.iStrInc * Level;
			Str += nRank0 * (StatBasic.fBonusRankVarStr [0] * UnityEngine.Mathf.Pow ((float)Level, StatBasic.fBonusExpoVarStr [0]) + StatBasic.fBonusConsVarStr[0]);
			Str += nRank1 * (StatBasic.fBonusRankVarStr[1] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarStr[1]) + StatBasic.fBonusConsVarStr[1]);
			Str += nRank2 * (StatBasic.fBonusRankVarStr[2] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarStr[2])+ StatBasic.fBonusConsVarStr[2]);
		
			Dex = StatBasic.iDexBas + StatBasic.iDexInc * Level;
			Dex += nRank0 * (StatBasic.fBonusRankVarDex[0] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarDex[0]) + StatBasic.fBonusConsVarDex[0]);
			Dex += nRank1 * (StatBasic.fBonusRankVarDex[1] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarDex[1]) + StatBasic.fBonusConsVarDex[1]);
			Dex += nRank2 * (StatBasic.fBonusRankVarDex[2] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarDex[2]) + StatBasic.fBonusConsVarDex[2]);
		
			Dur = StatBasic.iDurBas + StatBasic.iDurInc * Level;
			Dur += nRank0 * (StatBasic.fBonusRankVarDur[0] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarDur[0]) + StatBasic.fBonusConsVarDur[0]);
			Dur += nRank1 * (StatBasic.fBonusRankVarDur[1] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarDur[1]) + StatBasic.fBonusConsVarDur[1]);
			Dur += nRank2 * (StatBasic.fBonusRankVarDur[2] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarDur[2]) + StatBasic.fBonusConsVarDur[2]);
		
			Luc = StatBasic.iLucBas + StatBasic.iLucInc * Level;
			Luc += nRank0 * (StatBasic.fBonusRankVarLuc[0] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarLuc[0]) + StatBasic.fBonusConsVarLuc[0]);
			Luc += nRank1 * (StatBasic.fBonusRankVarLuc[1] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarLuc[1]) + StatBasic.fBonusConsVarLuc[1]);
			Luc += nRank2 * (StatBasic.fBonusRankVarLuc[2] * UnityEngine.Mathf.Pow((float)Level, StatBasic.fBonusExpoVarLuc[2]) + StatBasic.fBonusConsVarLuc[2]);

			// 초기값이 넘어오지 않아서 따로 불러옵니다.
			DBDefine.StatsVarInfo Stat = Singleton<TableManager>.Instance.GetStatsInfo(StatIndex);
			// Row 1 is the fallback when the index has no StatsVarInfo row.
			if (Stat == null)
			{
				Stat = Singleton<TableManager>.Instance.GetStatsInfo(1);
			}

			// Attack depends on Str × Dex and defense on Dur × Luc, each scaled by its own table
			// variable.
			float 	FinalAtkUp 			= Stat.fAtkUpvar 	* Str * Dex;		
			float 	FinalDefUp 			= Stat.fDefUpvar 	* Dur * Luc;		
			float 	FinalAtkDown 		= Stat.fAtkDownvar 	* Str * Dex;		
			float 	FinalDefDown 		= Stat.fDefDownvar 	* Dur * Luc;		
			// Max HP grows with both Str and Dur and is scaled by two table factors.
			float   FinalCharMaxHp 		= Stat.fHpvar2 * Str * Dur * Stat.iHpvar1;
            // UpdateEva reads the owner's skill controller and base-character info directly, not
            // the CharInfo argument.
            UpdateEva();

            // Speeds start at 1000 and move with Dex minus Str; for example, Dex 30, Str 20 and
            // fSpdatkvar 5 give 1050.
            fSpdatk = 1000f + (Dex - Str) * Stat.fSpdatkvar;
            fSpdWalk = 1000f + (Dex - Str) * Stat.fSpdwalkvar;
            fSpdRun = 1000f + (Dex - Str) * Stat.fSpdrunvar;

            float FinalEvaup = (Str + Dur) * Stat.fCtavar;
			fCharCritical = Luc * Stat.fCrivar;
			fCharDoubleCritical = Luc * Stat.fDcrivar;

            // Stun resistance is base + coefficient × Level^exponent, clamped to the table's
            // minimum and maximum. It later becomes the fraction of MaxHp that the stun gauge
            // holds.
            float stunResist = Stat.fStunResistBase + Stat.fStunResist0 * UnityEngine.Mathf.Pow(Level, Stat.fStunResist1);
            if(stunResist < Stat.fStunResistMin)
            {
                stunResist = Stat.fStunResistMin;
            }
            else if(stunResist > Stat.fStunResistMax)
            {
                stunResist = Stat.fStunResistMax;
            }

            // Casting float to an integer type drops the fractional part.
            CharAtkUp 		        = (ulong)FinalAtkUp;
            CharDefUp 		        = (ulong)FinalDefUp;
            CharAtkDown 	        = (ulong)FinalAtkDown;
            CharDefDown 	        = (ulong)FinalDefDown;
            CharMaxHp 		        = (long)FinalCharMaxHp;

            // The effective values start equal to the bases, so when CharInfo is null no bonus
            // applies.
            AtkUp                   = CharAtkUp;
            AtkDown                 = CharAtkDown;
            DefUp					= CharDefUp;
            DefDown					= CharDefDown;
            MaxHp 					= CharMaxHp;
            fCritical               = fCharCritical;
            fDoubleCritical         = fCharDoubleCritical;

            // The attack, max HP, critical rate and critical damage passives are read by their kind,
            // so PassiveSkill must hold all four. Percentage bonuses apply to the bare values first,
            // and flat equipment bonuses are added afterwards.
            if (CharInfo != null)
            {
                // The percentage result is floored before equipment is added; for example, 1.1 ×
                // 95 = 104.5 becomes 104.
                AtkUp               = (ulong)UnityEngine.Mathf.FloorToInt((1.0f + CharInfo.PassiveSkill[(int)DBDefine.e_PassiveKind.AttackValueUp].fValue) * CharAtkUp);
                AtkDown             = (ulong)UnityEngine.Mathf.FloorToInt((1.0f + CharInfo.PassiveSkill[(int)DBDefine.e_PassiveKind.AttackValueUp].fValue) * CharAtkDown);
                //  치명타율 UP
                fCritical          += CharInfo.PassiveSkill[(int)DBDefine.e_PassiveKind.CriticalRateUp].fValue;
                //  치명타 데미지 UP
                fDoubleCritical    += CharInfo.PassiveSkill[(int)DBDefine.e_PassiveKind.DoubleCriticalRateUp].fValue;
                // 최대 생명력 증가
                MaxHp               = (long)((1.0f + CharInfo.PassiveSkill[(int)DBDefine.e_PassiveKind.HpUp].fValue) * CharMaxHp);

                AtkUp        += CharInfo.EquipStatInfo.TotalUpAtk;
                AtkDown      += CharInfo.EquipStatInfo.TotalLoAtk;
                DefUp        += CharInfo.EquipStatInfo.TotalUpDef;
                DefDown      += CharInfo.EquipStatInfo.TotalLoDef;
                MaxHp        += CharInfo.EquipStatInfo.TotalHP;
                fCritical       += CharInfo.EquipStatInfo.TotalCri;
                fDoubleCritical += CharInfo.EquipStatInfo.TotalDCri;
            }

            // With bInitHp false, current HP is kept but capped by the new MaxHp, and the
            // non-battle pool is set to that same value.
            if(bInitHp == true)
            {
				NonBattleHp 		= Hp 		= MaxHp;
            }
            else
            {
				if(MaxHp < Hp)
				{
					NonBattleHp = Hp = MaxHp;
				}
				else
				{
					NonBattleHp = Hp;
				}
            }


            // Stun capacity scales with the final MaxHp, so this must follow the bonuses above;
            // for example, resistance 0.3 and MaxHp 1000 allow 300 damage before a stun.
            MaxStunValue		= stunResist * MaxHp;

			// Refills the gauge, or empties it for a non-player while the Stun buff is active.
			SetMaxStun();

            // AtkUp² × attack speed / DefUp^1.5 / Hp, so the value rises with attack and speed and
            // falls with defense and current HP.
            AggressiveValue = UnityEngine.Mathf.Pow((float)AtkUp, 2) * fSpdatk / UnityEngine.Mathf.Pow((float)DefUp, 1.5f) / Hp;
            long DisplayHp = Hp;


            // Outside the Battle scene type, the player's panel shows NonBattleHp.
            if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Battle && m_OwnerObject.IsPlayer)
            {
                DisplayHp = NonBattleHp;
            }

            // Players report to the character panel and other objects to the battle panel; each
            // update is skipped when its panel is null.
            if (m_OwnerObject.IsPlayer)
            {
                if (UI.Panel_CharInfo != null)
                {
                    UI.Panel_CharInfo.SetHP(DisplayHp, MaxHp);
                }
            }
            else
            {
                if (UI.Panel_BattleInfo != null)
                {
                    UI.Panel_BattleInfo.SetHP(DisplayHp, MaxHp);
                }
            }
        }

        /// <summary>
        /// Recomputes attack from the Char* bases rather than the current values, so repeated
        /// applies do not stack. Removing the buff restores the bases, and equipment is added back
        /// in both cases when CharInfo is given.
        /// </summary>
        public void PassiveBuffAttackUp(bool IsApply, BaseCharacterInfo CharInfo, float fValue = 0.0f)
        {
            if (IsApply == true)
            {
                AtkUp = (ulong) UnityEngine.Mathf. FloorToInt((1.0f + fValue) * CharAtkUp);
                AtkDown = (ulong) UnityEngine.Mathf.FloorToInt ((1.0f + fValue) * CharAtkDown);

            }
            else
            {
                AtkUp = CharAtkUp;
                AtkDown = CharAtkDown;
            }

            if(CharInfo != null)
            {
                AtkUp       += CharInfo.EquipStatInfo.TotalUpAtk;
                AtkDown     += CharInfo.EquipStatInfo.TotalLoAtk;
            }
        }

        /// <summary>
        /// Same rebuild for critical rate: the base plus the optional buff plus equipment, never
        /// added onto the current value.
        /// </summary>
        public void PassiveBuffCritialUp(bool IsApply, BaseCharacterInfo CharInfo, float fValue)
        {
            if (IsApply == true)
            {
                fCritical = fValue + fCharCritical;
            }
            else
            {
                fCritical = fCharCritical;
            }

            if(CharInfo != null)
            {
                fCritical += CharInfo.EquipStatInfo.TotalCri;
            }
        }

        /// <summary>
        /// Double-critical counterpart of PassiveBuffCritialUp, rebuilt from fCharDoubleCritical in
        /// the same way.
        /// </summary>
        public void PassiveBuffDoubleCritialUp(bool IsApply, BaseCharacterInfo CharInfo, float fValue)
        {
            if (IsApply == true)
            {
                fDoubleCritical = fValue + fCharDoubleCritical;
            }
            else
            {
                fDoubleCritical = fCharDoubleCritical;
            }

            if(CharInfo != null)
            {
                fDoubleCritical += CharInfo.EquipStatInfo.TotalDCri;
            }
        }

        /// <summary>
        /// Zero or negative input is treated as a full heal, and larger values are capped at MaxHp.
        /// For example, MaxHp 500 and input 800 store 500. Only Hp is written, whatever the scene.
        /// </summary>
        public void SetHp(long Hp)
        {
            if (Hp <= 0)
            {
                this.Hp = MaxHp;
            }
            else
            {
                if (Hp > MaxHp)
                {
                    Hp = MaxHp;
                }

                this.Hp = Hp;
            }
        }

        /// <summary>
        /// Damage goes to the pool the scene selects and is floored at zero, and reaching zero
        /// marks the owner dead. Guard damage skips the stun gauge, and the panels are updated
        /// before the pool is written back.
        /// </summary>
        public void SetDamage(long Damage, int Critical, bool IsGuardDamage = false)
        {
			long DisplayHp = Hp;

			if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Battle && m_OwnerObject.IsPlayer)
			{
				DisplayHp = NonBattleHp;
			}

			// For example, 50 HP taking 80 damage becomes 0 rather than going negative.
			if (DisplayHp < Damage)
			{
				DisplayHp = 0;
			}
			else
			{
				DisplayHp -= Damage;
			}

			if (DisplayHp == 0)
			{
				m_OwnerObject.IsDead = true;
			}

            if(IsGuardDamage == false)
            {
                ReduceStunValue(Damage);
            }

            if (m_OwnerObject.IsPlayer)
            {
                if (UI.Panel_CharInfo != null)
                {
                    UI.Panel_CharInfo.SetHP(DisplayHp, MaxHp);
                    UI.Panel_CharInfo.SetDamage(Damage, Critical);
                }
            }
            else
            {
                if (UI.Panel_BattleInfo != null)
                {
                    UI.Panel_BattleInfo.SetHP(DisplayHp, MaxHp);
                    UI.Panel_BattleInfo.SetDamage(Damage, Critical);
                }
            }

            // This repeats the scene test above, so the result is stored in the pool it was read
            // from.
            if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Battle && m_OwnerObject.IsPlayer)
			{
				NonBattleHp = DisplayHp;
			}
			else
			{
				Hp = DisplayHp;
			}
        }

    
        /// <summary>
        /// Panel routing shared by RecoveryHp and the HpUp passive.
        /// </summary>
        private void UpdateHpUI(long CurHp)
        {
            if (m_OwnerObject.IsPlayer)
            {
                if (UI.Panel_CharInfo != null)
                {
                    UI.Panel_CharInfo.SetHP(CurHp, MaxHp);
                }
            }
            else
            {
                if (UI.Panel_BattleInfo != null)
                {
                    UI.Panel_BattleInfo.SetHP(CurHp, MaxHp);
                }
            }
        }

        /// <summary>
        /// Revives the owner and fills only the battle pool; NonBattleHp is left unchanged.
        /// </summary>
        public void SetMaxHp()
        {
        	Hp = MaxHp;
            m_OwnerObject.IsDead = false;

            if (m_OwnerObject.IsPlayer)
            {
                if (UI.Panel_CharInfo != null)
                {
                    UI.Panel_CharInfo.SetHP(Hp, MaxHp);
                }
            }
            else
            {
                if (UI.Panel_BattleInfo != null)
                {
                    UI.Panel_BattleInfo.SetHP(Hp, MaxHp);
                }
            }
        }
        /// <summary>
        /// Always clears the dead flag and tests the SceneType argument rather than the current
        /// scene. For Battle, only an empty Hp is refilled; for any other scene type, the
        /// non-battle pool is filled and the panel shows full HP.
        /// </summary>
        public void SetCurHp(GameDefine.e_SceneType SceneType)
        {
            m_OwnerObject.IsDead = false;
        	if (SceneType == GameDefine.e_SceneType.Battle)
            {
				if (Hp <= 0)
				{
					Hp = MaxHp;
				}

				if (m_OwnerObject.IsPlayer)
				{
					if (UI.Panel_CharInfo != null)
					{
						UI.Panel_CharInfo.SetHP(Hp, MaxHp);
					}
				}
				else
				{
					if (UI.Panel_BattleInfo != null)
					{
						UI.Panel_BattleInfo.SetHP(Hp, MaxHp);
					}
				}	
            }
			else
			{
				NonBattleHp = MaxHp;
				if (m_OwnerObject.IsPlayer)
				{
					if (UI.Panel_CharInfo != null)
					{
						UI.Panel_CharInfo.SetHP(MaxHp, MaxHp);
					}
				}
				else
				{
					if (UI.Panel_BattleInfo != null)
					{
						UI.Panel_BattleInfo.SetHP(MaxHp, MaxHp);
					}
				}	
            
			}
           
        }

        /// <summary>
        /// Heals by a fraction of MaxHp, capped at MaxHp; for example, 0.1 of 2000 adds 200. A pool
        /// at zero is also healed.
        /// </summary>
        public void SetBuffHp(float fPercent)
        {
            bool IsNonBatte = false;
            long DisplayHp = Hp;
            if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Battle && m_OwnerObject.IsPlayer)
            {
                DisplayHp = NonBattleHp;
                IsNonBatte = true;
            }

            float fPlusHp   = MaxHp * fPercent;
            DisplayHp += (long) fPlusHp;
            if(DisplayHp > MaxHp)
            {
                DisplayHp = MaxHp;
            }

            if (m_OwnerObject.IsPlayer)
            {
                if (UI.Panel_CharInfo != null)
                {
                    UI.Panel_CharInfo.SetHP(DisplayHp, MaxHp);
                }
            }
            else
            {
                if (UI.Panel_BattleInfo != null)
                {
                    UI.Panel_BattleInfo.SetHP(DisplayHp, MaxHp);
                }
            }

            //눈금이 안 올라가서 직접 추가해줌
            if (IsNonBatte == true)
            {
                NonBattleHp = DisplayHp;
            }
            else
            {
                Hp = DisplayHp;
            }
        }

        /// <summary>
        /// Whenever a current player object exists, its MaxHp is copied into this instance before
        /// healing.
        /// </summary>
        public void RecoveryHp()
        {
            bool IsNonBatte = false;
            long DisplayHp = Hp;
            if (Singleton<ObjectManager>.Instance.CurrentPlayer != null)
            {
                MaxHp = Singleton<ObjectManager>.Instance.CurrentPlayer.thisStackInfo.MaxHp;
            }


            if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType != GameDefine.e_SceneType.Battle && m_OwnerObject.IsPlayer)
            {
                DisplayHp = NonBattleHp;
                IsNonBatte = true;
            }

            // A pool at zero or below is not regenerated.
            if(DisplayHp <= 0)
            {
                return;
            }

            // Adds the flat amount set by the HpRecovery passive.
            DisplayHp += CharHpRecovery;
            if (DisplayHp > MaxHp)
            {
                DisplayHp = MaxHp;
            }

            UpdateHpUI(DisplayHp);

            if (IsNonBatte == true)
            {
                NonBattleHp = DisplayHp;
            }
            else
            {
                Hp = DisplayHp;
            }
        }

        /// <summary>
        /// A non-player is kept stunned with an empty gauge while the Stun buff is active;
        /// otherwise the gauge refills and any stun is cleared.
        /// </summary>
        public void SetMaxStun()
        {
            if (m_OwnerObject.IsPlayer == false)
            {
                if (Singleton<MyBuffInfo>.Instance.GetIsBuff(DBDefine.e_BuffKind.Stun) == true)
                {
                    StunValue = 0;
                    m_OwnerObject.SetAbnormal_Stun(true, true);
                    return;
                }
            }

            StunValue = MaxStunValue;
            m_OwnerObject.SetAbnormal_Stun(false, false);
        }

        void ReduceStunValue(float fReduce)
        {
            // While the owner is stunned, further damage does not drain the gauge.
            if (m_OwnerObject.IsAbnormal_Stun == true)
            {
                return;
            }

            // For example, a 300 gauge hit for 120 keeps 180 and clears the stun flag; a further
            // hit of 200 drops it to 0 and stuns.
            StunValue -= fReduce;
            if (StunValue <= 0.0f)
            {
                StunValue = 0;
                m_OwnerObject.SetAbnormal_Stun(true, false);
            }
            else
            {
                m_OwnerObject.SetAbnormal_Stun(false, false);
            }
        }


        /// <summary>
        /// A null skill changes nothing, and only the HpRecovery and HpUp kinds change stats here;
        /// the other listed kinds leave them as they are.
        /// </summary>
        public void UpdatePassiveStat(BaseCharacterInfo CharInfo, PassiveSkillDefine.PassiveSkill Skill)
        {
            if (Skill != null)
            {
                switch (Skill.DBInfo.eType)
                {
                    case DBDefine.e_PassiveKind.HpRecovery:
                        // Regeneration per tick is a fraction of the base max HP; for example,
                        // 0.02 × 5000 = 100.
                        CharHpRecovery = (long)(Skill.fValue * CharMaxHp);
                        break;

                    case DBDefine.e_PassiveKind.NoDamage:
               
                        break;

                    case DBDefine.e_PassiveKind.ExpAdd:
                    case DBDefine.e_PassiveKind.GoldAdd:
                    case DBDefine.e_PassiveKind.PowderAdd:
                   
                        break;

                    case DBDefine.e_PassiveKind.AttackSpeedUp:
                   
                        break;

                    case DBDefine.e_PassiveKind.AttackValueUp:
                   
                        break;

                    case DBDefine.e_PassiveKind.HpUp:
                        {
                            // Rebuilt from CharMaxHp plus equipment, so repeated calls do not
                            // compound. Hp itself is not adjusted, only redrawn.
                            MaxHp = (long)((1.0f + Skill.fValue) * CharMaxHp);

                            if (CharInfo != null)
                            {
                                MaxHp += CharInfo.EquipStatInfo.TotalHP;
                            }

                            UpdateHpUI(Hp);
                        }
                        break;

                    case DBDefine.e_PassiveKind.RunSpeedUp:

                        break;

                    case DBDefine.e_PassiveKind.CriticalRateUp:
                    case DBDefine.e_PassiveKind.DoubleCriticalRateUp:
                   
                        break;
                }
            }
        }

        /// <summary>
        /// Meant to be called repeatedly. While regeneration is positive, it calls RecoveryHp at
        /// most once per realtime second for a living owner.
        /// </summary>
        public void UpdateStats()
        {
            if(CharHpRecovery > 0)
            {
                float _realtimeSinceStartup = UnityEngine.Time.realtimeSinceStartup;
                float fToUpdate = _realtimeSinceStartup - fUnitStartTime;
                if (fToUpdate >= 1.0f)
                {
                    // The timestamp is reset to now rather than advanced by one second, so missed
                    // time is not made up.
                    fUnitStartTime = _realtimeSinceStartup;
                    if (m_OwnerObject != null && m_OwnerObject.IsDead == false)
                    {
                        RecoveryHp();

                        // In Battle, Battle_HardCore or Pvp scenes, a player object then runs its
                        // own HP check.
                        if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle || 
                            Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle_HardCore || 
                            Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp)
                        {
                            PlayerObject _player = m_OwnerObject as PlayerObject;
                            if (_player != null)
                            {
                                _player.CheckHp(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
                            }          
                        }
                    }
                }	
            }            
        }
    }
}
