/*
 * Models inventory items and equipment, and drives their stat math and timed upgrades. CommonItem
 * holds the table index, level, grade and four stats. Each Equip subclass rebuilds its values in
 * CalcStat: look up table rows through the TableManager singleton, compute base stats with
 * CalcFirstStats, derive attack, defence or HP, then item power (fPow), upgrade costs and options,
 * in that order. An upgrade runs as a coroutine hosted on the MyInventory singleton. ResumeUpgrade
 * starts Coroutine_Upgrade, which counts RemainTime down in real time and then calls Complete.
 * Complete raises grade or level, lets the subclass recompute through PrivateComplete, refreshes
 * the owning unit and UI, and clears the upgrade state. ItemCreator maps a kind/type pair to the
 * matching concrete class.
 */
using UnityEngine;
using System.Collections;
using DBDefine;

namespace ItemDefine
{
    /// <summary>
    /// Groups the gold, powder, time and mode that describe one upgrade request.
    /// </summary>
    public class ReqUpgradeInfo
    {
        public long                 Gold = 0L;
        public int                  Powder = 0;
        public int                  ReqTime = 0;
        public e_UpgradeMode        Mode = e_UpgradeMode.None;
    }

    /// <summary>
    /// Base item record. Non-equipment uses it directly, and every Equip subclass extends it. Clone
    /// must be called through the virtual method so the concrete subclass is kept.
    /// </summary>
    public class CommonItem
    {
        public string           strUID;
        public int              TableIndex;
        public int              Level;
        public int              Grade;
        public int              GradeLimit;

        /// <summary>
        /// Percentage offsets applied in the stat formula as (100 + range) * 0.01. For example, 10
        /// scales a stat by 1.10 and -10 scales it by 0.90.
        /// </summary>
        public int              StrRange;
        public int              DexRange;
        public int              DurRange;
        public int              LucRange;

        /// <summary>
        /// Current stats, overwritten each time CalcFirstStats runs. They feed the attack, defence,
        /// HP and power formulas in the subclasses.
        /// </summary>
        public int              Str;
        public int              Dex;
        public int              Dur;
        public int              Luc;

        public bool             bLock;
        public bool             bPVPLock;
        public OptionInfo       Option;
        public bool             bEquipable;

        // Client Data
        public int              ItemKind;
        public int              ItemType;
        public e_ItemStatType   StatType;
        /// <summary>
        /// Key passed to MyCharacter.GetPlayer in Complete to find the unit whose visuals and stats
        /// must refresh. It defaults to e_PosType.None.
        /// </summary>
        public int              OwnPlayer;

        /// <summary>
        /// Defaults describe a plain, non-equipable, neutral item. Equip and its subclasses
        /// overwrite these in their own constructors.
        /// </summary>
        public CommonItem()
        {
            bEquipable  = false;
            ItemKind    = (int)e_ItemKind.Neutrality;
            ItemType    = 0;
            StatType    = e_ItemStatType.Common;
            OwnPlayer   = (int)e_PosType.None;
        }

        /// <summary>
        /// Field-by-field copy used by Clone. Subclass copy constructors chain to this one and then
        /// copy their own fields.
        /// </summary>
        public CommonItem(CommonItem that)
        {
            strUID = that.strUID;
            TableIndex = that.TableIndex;
            Level = that.Level;
            Grade = that.Grade;
            StrRange = that.StrRange;
            DexRange = that.DexRange;
            DurRange = that.DurRange;
            LucRange = that.LucRange;
            Str = that.Str;
            Dex = that.Dex;
            Dur = that.Dur;
            Luc = that.Luc;
            bLock = that.bLock;
            bPVPLock = that.bPVPLock;
            Option = that.Option;
            bEquipable = that.bEquipable;
            ItemKind = that.ItemKind;
            ItemType = that.ItemType;
            StatType = that.StatType;
            OwnPlayer = that.OwnPlayer;
        }

        /// <summary>
        /// Each Equip subclass overrides this to call its own copy constructor, so a clone keeps
        /// its runtime type and StatInfo.
        /// </summary>
        public virtual CommonItem Clone()
        {
            return new CommonItem(this);
        }

        /// <summary>
        /// Returns 0 for plain items. InvenItem.CalcSellItemPrice calls this only for non-equipable
        /// items, so their power contributes nothing to the price unless a subclass overrides it.
        /// </summary>
        public virtual float CalcItemPow(ItemVarInfo ItemVar, StatsVarInfo StatVar)
        {
            return 0.0f;
        }
    }

	/// <summary>
	/// Inventory slot wrapper: one CommonItem plus a stack count, which starts at 1, and a new-item
	/// flag.
	/// </summary>
	public class InvenItem
	{
		public CommonItem		BaseInfo;
		public int				Count;
        public bool             bNew;
		
		public InvenItem ()
		{
			Count = 1;
		}

        /// <summary>
        /// Sell price comes from ItemHelper.CalcSellPrice using the table row, the level and an
        /// item power. Equipment supplies its cached fPow, so CalcStat must have run first or the
        /// power is 0. Other items compute power on the spot from the stats table row looked up for
        /// this index.
        /// </summary>
        public int CalcSellItemPrice(CommonItemInfo DBInfo, ItemVarInfo ItemVar)
        {
            // Calculate Item Power
            StatsVarInfo StatsVarInfo = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));

            float fItemPow = 0;
            // bEquipable is set true only by the Equip constructor, which is what makes the cast
            // below expected to succeed.
            if (BaseInfo.bEquipable)
            {
                Equip EquipItem = BaseInfo as Equip;
                fItemPow = EquipItem.fPow;
            }
            else
                fItemPow = BaseInfo.CalcItemPow(ItemVar, StatsVarInfo);

            return ItemHelper.CalcSellPrice(DBInfo, ItemVar, BaseInfo.Level, fItemPow);
        }
	}

	// Equip
	public class Equip : CommonItem
	{
        /// <summary>
        /// Where the item currently sits. It can be changed only through ChangeLocation or
        /// ResumeUpgrade. Complete reads it to decide whether the owner's total stats must be
        /// recomputed.
        /// </summary>
        public e_ItemLocationType   Location { get; private set; }
        public e_EquipPartType      EquipType;
		/// <summary>
		/// Item power cached by CalcStat. It is an input to the upgrade costs and to the sell price
		/// of equipment.
		/// </summary>
		public float				fPow;

        /// <summary>
        /// Upgrade in progress, or None when idle. Complete applies it and then resets it to None.
        /// </summary>
        public e_UpgradeMode        Mode;
        /// <summary>
        /// Holds the mode of the last finished upgrade after Mode has been cleared.
        /// </summary>
        public e_UpgradeMode        OldMode;
        /// <summary>
        /// Seconds left on the running upgrade, decremented by Coroutine_Upgrade and zeroed by
        /// Complete.
        /// </summary>
        public float                RemainTime;
        public float                AddedTime;
        public bool                 bCompltete;

        /// <summary>
        /// Costs written by CalcUpgradeReq. They stay at their last computed values until CalcStat
        /// runs again.
        /// </summary>
        public long                 ReqReinforceGold { get; private set; }
        public int                  ReqReinforcePowder { get; private set; }

        public long                 ReqUpgradeGold { get; private set; }
        public int                  ReqUpgradePowder { get; private set; }

		/// <summary>
		/// Despite its name, this stores a Time.realtimeSinceStartup timestamp of the last tick.
		/// The coroutine subtracts it from the current time to get the elapsed seconds.
		/// </summary>
		private float				fElapsedTime;

        /// <summary>
        /// Handle to the running upgrade coroutine, kept so CompleteNow can stop it.
        /// </summary>
        private Coroutine m_corUpgrading;
		
		/// <summary>
		/// Sets bEquipable so InvenItem prices this item from fPow. Mode starts idle and the timers
		/// start at zero.
		/// </summary>
		public Equip ()
		{
            bEquipable = true;

			Option.Type = e_ItemOptionType.None;

			Mode = e_UpgradeMode.None;
			OldMode = e_UpgradeMode.None;

			RemainTime = 0.0f;
			AddedTime = 0.0f;
		}

        /// <summary>
        /// OldMode, bCompltete, the four cost properties and the coroutine handle are not copied. A
        /// clone has default values there until CalcStat or CalcUpgradeReq runs on it.
        /// </summary>
        public Equip (Equip that) : base(that)
        {
            EquipType = that.EquipType;
            fPow = that.fPow;
            Mode = that.Mode;
            RemainTime = that.RemainTime;
            AddedTime = that.AddedTime;
            fElapsedTime = that.fElapsedTime;
            Location = that.Location;
        }

        /// <summary>
        /// Location has a private setter, so this method and ResumeUpgrade are the only ways to
        /// move the item.
        /// </summary>
        public void ChangeLocation(e_ItemLocationType Loc)
        {
            Location = Loc;
        }

        public override CommonItem Clone()
        {
            return new Equip(this);
        }

        /// <summary>
        /// Grade 7 or higher is capped at 999. Below that the cap grows linearly with grade: with
        /// iItemLvPlus 10, iItemLvBase 20 and Grade 3, the result is 10*3 + 20 = 50.
        /// </summary>
        public int GetMaxLevel(ItemVarInfo ItemVar)
        {
            if (Grade >= 7)
                return 999;

            return ItemVar.iItemLvPlus * Grade + ItemVar.iItemLvBase;
        }

		/// <summary>
		/// Computes each stat as floor((100 + range) * 0.01 * fHealth * (fLevel * base^2 + base)) +
		/// iAddStat. Example with all four bases 10 (sum 40), iStatsCalcGradeVar 100, Grade 1
		/// (fHealth 1.0), iStatsCalcLvVar 400 and Level 1: fLevel = 400*1/(40*100) = 0.1. Then Str
		/// = floor(1.0 * 1.0 * (0.1*100 + 10)) + iAddStat = 20 + iAddStat. The four base values
		/// must not sum to zero, because that sum divides fLevel.
		/// </summary>
		protected void CalcFirstStats (DBDefine.BaseItemInfo DBInfo, DBDefine.ItemVarInfo VarInfo, int StrRange, int DexRange, int DurRange, int LucRange)
		{
            int iStatusValue = DBInfo.iStrBase + DBInfo.iDexBase + DBInfo.iDurBase + DBInfo.iLucBase;

            // Health
            float fHealth = (float)VarInfo.iStatsCalcGradeVar * Grade * 0.01f;
            // A flat bonus from the variable row, added to each of the four stats after flooring.
            int iAddStat = VarInfo.CalcAddStat(Grade, Level);
            // The (Grade - 1)^2 term raises the effective level with grade. For example,
            // iItemLvPlus 10 and Grade 3 add 10*0.5*4 = 20 levels before dividing by the base-stat
            // total.
            float fLevel = ((float)VarInfo.iStatsCalcLvVar * (Level + VarInfo.iItemLvPlus * 0.5f * Mathf.Pow(Grade - 1, 2))) /( (float)iStatusValue * 100.0f);

            // Str
            float fStrPow = fLevel * Mathf.Pow(DBInfo.iStrBase, 2.0f);
            // fStrPow is reused for each of the four stats below; only the base value and range
            // change.
            float fStr = (float)(100 + StrRange) * 0.01f * fHealth * (fStrPow + DBInfo.iStrBase);
            Str = Mathf.FloorToInt(fStr) + iAddStat;

            // Dex
            fStrPow = fLevel * Mathf.Pow(DBInfo.iDexBase, 2.0f);
            float fDex = (float)(100 + DexRange) * 0.01f * fHealth * (fStrPow + DBInfo.iDexBase);
            Dex = Mathf.FloorToInt(fDex) + iAddStat;

            // Dur
            fStrPow = fLevel * Mathf.Pow(DBInfo.iDurBase, 2.0f);
            float fDur = (float)(100 + DurRange) * 0.01f * fHealth * (fStrPow + DBInfo.iDurBase);
            Dur = Mathf.FloorToInt(fDur) + iAddStat;

            // Luc
            fStrPow = fLevel * Mathf.Pow(DBInfo.iLucBase, 2.0f);
            float fLuc = (float)(100 + LucRange) * 0.01f * fHealth * (fStrPow + DBInfo.iLucBase);
            Luc = Mathf.FloorToInt(fLuc) + iAddStat;
        }

        /// <summary>
        /// Uses the same formula as CalcFirstStats but at GetMaxLevel instead of the current level,
        /// and with the item's own range fields. Results go into Stats, so the item's fields stay
        /// unchanged; this previews the stats at the level cap.
        /// </summary>
        public void CalcFirstStatsMax(BaseItemInfo DBInfo, ItemVarInfo VarInfo, out ItemBaseStats Stats)
        {
            int iMaxLevel = GetMaxLevel(VarInfo);

            int iStatusValue = DBInfo.iStrBase + DBInfo.iDexBase + DBInfo.iDurBase + DBInfo.iLucBase;

            // Health
            float fHealth = (float)VarInfo.iStatsCalcGradeVar * Grade * 0.01f;
            int iAddStat = VarInfo.CalcAddStat(Grade, iMaxLevel);
            float fLevel = ((float)VarInfo.iStatsCalcLvVar * (iMaxLevel + VarInfo.iItemLvPlus * 0.5f * Mathf.Pow(Grade - 1, 2))) / ((float)iStatusValue * 100.0f);

            // Str
            float fStrPow = fLevel * Mathf.Pow(DBInfo.iStrBase, 2.0f);
            float fStr = (float)(100 + StrRange) * 0.01f * fHealth * (fStrPow + DBInfo.iStrBase);
            Stats.Str = Mathf.FloorToInt(fStr) + iAddStat;

            // Dex
            fStrPow = fLevel * Mathf.Pow(DBInfo.iDexBase, 2.0f);
            float fDex = (float)(100 + DexRange) * 0.01f * fHealth * (fStrPow + DBInfo.iDexBase);
            Stats.Dex = Mathf.FloorToInt(fDex) + iAddStat;

            // Dur
            fStrPow = fLevel * Mathf.Pow(DBInfo.iDurBase, 2.0f);
            float fDur = (float)(100 + DurRange) * 0.01f * fHealth * (fStrPow + DBInfo.iDurBase);
            Stats.Dur = Mathf.FloorToInt(fDur) + iAddStat;

            // Luc
            fStrPow = fLevel * Mathf.Pow(DBInfo.iLucBase, 2.0f);
            float fLuc = (float)(100 + LucRange) * 0.01f * fHealth * (fStrPow + DBInfo.iLucBase);
            Stats.Luc = Mathf.FloorToInt(fLuc) + iAddStat;
        }

		/// <summary>
		/// Empty here. Each subclass overrides it to rebuild its StatInfo, fPow, costs and options
		/// from the tables.
		/// </summary>
		public virtual void CalcStat ()
		{
        }

        public virtual void CalcOption ()
        {
        }
		
		/// <summary>
		/// Reads Level, Grade and fPow, so it has to run after fPow is set. Every CalcStat override
		/// calls it after computing power.
		/// </summary>
		public void CalcUpgradeReq(ItemVarInfo ItemVar)
		{
            ReqReinforceGold = ItemHelper.CalcReinforceGold(ItemVar, Level, Grade, fPow);
            ReqReinforcePowder = ItemHelper.CalcReinforcePowder(ItemVar, Level, Grade, fPow);

            ReqUpgradeGold = ItemHelper.CalcUpgradeMoney(ItemVar, e_MoneyType.Gold, Level, Grade, fPow);
            ReqUpgradePowder = ItemHelper.CalcUpgradeMoney(ItemVar, e_MoneyType.PsyPowder, Level, Grade, fPow);
		}

        /// <summary>
        /// A None mode returns without touching any state. Otherwise it restores the remaining time
        /// and mode, then starts the countdown on the MyInventory singleton, because the item
        /// itself cannot host a coroutine.
        /// </summary>
        public void ResumeUpgrade(float fRemainTime, e_UpgradeMode UpgradeMode, e_ItemLocationType ItemLocation)
        {
            if (UpgradeMode == e_UpgradeMode.None)
                return;

            RemainTime = fRemainTime;
            Mode = UpgradeMode;
            // This is a start mark, not a duration, so the coroutine's first pass subtracts
            // roughly zero seconds.
            fElapsedTime = Time.realtimeSinceStartup;

            // Set before the coroutine starts: with no time left it runs Complete at once, which reads Location.
            Location = ItemLocation;
            m_corUpgrading = Singleton<MyInventory>.Instance.StartCoroutine(Coroutine_Upgrade());
        }

        /// <summary>
        /// Hook that Complete calls after changing grade or level. Every subclass overrides it to
        /// run CalcStat so the new values take effect before the owner's stats refresh.
        /// </summary>
        protected virtual void PrivateComplete()
        {
        }

		/// <summary>
		/// Finishes an upgrade. bNow is true only from CompleteNow, and it skips queuing the item
		/// into the completed-item list. The order matters: stats are recomputed before the owner's
		/// totals, and Mode is cleared before the inventory view refreshes.
		/// </summary>
		protected void Complete (bool bNow = false)
		{
			bCompltete = true;

            if (UI.Reinforce != null)
                UI.Reinforce.Close();

            // Saved here because Mode is set to None further down.
            OldMode = Mode;

			// Modes other than Grade and Reinforce change neither grade nor level but still run
			// the recompute and UI steps below.
			switch(Mode)
			{
                case e_UpgradeMode.Grade:
                    // 등급 증가.
				    Grade += 1;
				    Level = 1;   // 레벨 1로 시작.

                    // Example: grade 3 at level 40 becomes grade 4 at level 1. Weapons also swap
                    // the owner's weapon material for the new grade.
                    BattleObject UpgradeUnit = Singleton<MyCharacter>.Instance.GetPlayer(OwnPlayer);
                    if (UpgradeUnit != null)
                    {
                        if (ItemKind == (int)e_ItemKind.Weapon)
                            UpgradeUnit.WeaponMaterialChange(Grade);

                        UpgradeUnit.ChangeMaterial();
                    }
                    break;
                case e_UpgradeMode.Reinforce:
                    //강화.
                    Level += 1;
                    break;
			}

            // 스텟 계산.
            PrivateComplete();

            // Only equipped items affect the owning unit's totals. Items elsewhere only raise the
            // inventory alert when the inventory is closed.
            if (Location == e_ItemLocationType.Equip)
            {
                BattleObject ReinforceUnit = Singleton<MyCharacter>.Instance.GetPlayer(OwnPlayer);
                if (ReinforceUnit != null)
                {
                    // 소유 유닛에 관련 스텟 업데이트
                    ReinforceUnit.thisBaseCharInfo.CalcTotalEquipStat();
                    ReinforceUnit.UpdateBattleInfo();
                }

                // 강화 된 것이 장착 아이템이라면 관련 UI을 갱신한다.
                if (UI.EquipInven.IsShow())
                {
                    // 1. 인벤토리가 열려있다면 인벤토리 UI갱신.
                    UI.EquipInven.UpdateGraeIcon(this);
                    UI.EquipInven.UpdateLevel(this);
                }
                else 
                {
                    // 2. 닫혀있다면 인벤토리 버튼 붉은동그라미
                    if (UI.Menu != null)
                    {
                        Singleton<MyInventory>.Instance.IsAlert = true;
                        UI.Menu.SetAlertInven();
                    }
                }
            }
            else
            {
                // 장착 된 것이 아니라면 인벤토리 알림을 킨다.
                if (!UI.EquipInven.IsShow())
                {
                    Singleton<MyInventory>.Instance.IsAlert = true;
                    UI.Menu.SetAlertInven();
                }
            }

            // 강화 모드 해체.
            Mode = e_UpgradeMode.None;


            // 장비 설정창에 있다면.
            if (UI.EquipInven.IsShow())
            {
                // The completed-item tab alert fires whether or not the inventory is open; only
                // the open view also gets its stat display refreshed.
                UI.EquipInven.AlertCombpleteInTab(this);

                // 장비 설정 창을 갱신.
                UI.EquipInven.UpdateInvenItemStat(this);
            }
            // 없다면.
            else
            {
                // 완료 된 아이템의 탭에 알림 이펙트.
                UI.EquipInven.AlertCombpleteInTab(this);
            }

            // 강환되는 동안 Close된 상태라면 다시 팝업.
            if (!bNow)
            {
                // 완료 된 아이템에 적제.
                if (UI.ReinforceResult != null)
                {
                    // Queued and shown only on the timed path, and only when the result window
                    // exists.
                    Singleton<MyInventory>.Instance.AddCompleteItem(this);
                    Singleton<MyInventory>.Instance.ShowCompleteItem();
                }           
            }       

			// Clearing the timers lets a later ResumeUpgrade start from a clean state.
			RemainTime = 0.0f;
			AddedTime = 0.0f;
			fElapsedTime = 0.0f;
		}

        /// <summary>
        /// Runs Complete synchronously, then stops the coroutine. Otherwise the coroutine would
        /// wake with RemainTime at 0, leave its loop and call Complete a second time.
        /// </summary>
        public void CompleteNow()
        {
            Complete(true);

            Singleton<MyInventory>.Instance.StopCoroutine(m_corUpgrading);
        }

        /// <summary>
        /// Counts down in real time. Each pass subtracts the seconds since the last timestamp, then
        /// waits one unscaled second. Example starting at 2.5: the first pass gives about 2.5, then
        /// 1.5, then 0.5, then -0.5, which ends the loop and calls Complete after about three
        /// waits.
        /// </summary>
        public IEnumerator Coroutine_Upgrade()
		{
            while (RemainTime > 0)
            {
                // Measuring from the stored timestamp, instead of assuming exactly one second,
                // absorbs late frames and the time-scale independence of the wait.
                RemainTime -= (Time.realtimeSinceStartup - fElapsedTime);
                fElapsedTime = Time.realtimeSinceStartup;

                if (UI.Reinforce != null)
                {
                    // The clamp happens only here, before the reinforce window shows the value, so
                    // the window never shows a negative time.
                    RemainTime = RemainTime < 0.0f ? 0.0f : RemainTime;
                    UI.Reinforce.UpateRemainTime(this);
                }

                // WaitForSecondsRealtime ignores Time.timeScale, so pausing or slowing the game
                // does not stretch the upgrade.
                yield return new WaitForSecondsRealtime(1.0f);
            }

            Complete();
		}
	}

    /// <summary>
    /// Weapon equipment. Attack comes from Str and Dex, and critical chance comes from Luc.
    /// </summary>
    public class EquipWeapon : Equip
    {
        public WeaponStatInfo StatInfo;


        public EquipWeapon()
        {
            ItemKind = (int)e_ItemKind.Weapon;
            StatType = e_ItemStatType.Weapon;
            EquipType = e_EquipPartType.Weapon;
        }

        public EquipWeapon(EquipWeapon that) : base(that)
        {
            StatInfo = that.StatInfo;
        }

        public override CommonItem Clone()
        {
            return new EquipWeapon(this);
        }

        /// <summary>
        /// Missing item or variable rows leave the previous stats untouched. The option step runs
        /// only when the item has an option row.
        /// </summary>
        public override void CalcStat ()
		{
            CommonItemInfo DBInfo = Singleton<TableManager>.Instance.GetItemInfo(TableIndex);
			if (DBInfo == null)
				return;
		
			ItemVarInfo ItemVar = Singleton<TableManager>.Instance.GetItemVarInfo(DBInfo.iItemVarIdx);
			if (ItemVar == null)
				return;
		
			CalcFirstStats (DBInfo, ItemVar, StrRange, DexRange, DurRange, LucRange);

			StatsVarInfo StatsVarInfo = Singleton<TableManager>.Instance.GetStatsInfo (ItemHelper.GetStatVarIndex (DBInfo.iIndex));

			// Upper Attack
			float fUpperAtk = StatsVarInfo.fAtkUpvar * Str * Dex;
			// Attack is var * Str * Dex, floored. For example, fAtkUpvar 0.5 with Str 20 and Dex
			// 10 gives 100.
			StatInfo.UpperAtk = (ulong)Mathf.FloorToInt (fUpperAtk);
			
			// Lower Attack
			float fLowerAtk = StatsVarInfo.fAtkDownvar * Str * Dex;
            StatInfo.LowerAtk = (ulong)Mathf.FloorToInt(fLowerAtk);

			// Critical is stored unfloored as a float product of Luc and the critical variable.
			StatInfo.Critical = Luc * StatsVarInfo.fCrivar;
		

            // Power must be set before CalcUpgradeReq, which reads fPow.
            fPow = CalcItemPow(ItemVar, StatsVarInfo);

			CalcUpgradeReq(ItemVar);
		
			if (Option.DBInfo == null)
				return;

			CalcOption ();
		}

        public override void CalcOption()
        {
            ItemHelper.CalcWeaponOption(this, StatInfo, Grade);
        }

        public override float CalcItemPow(ItemVarInfo ItemVar, StatsVarInfo StatVar)
        {
            return ItemHelper.CalcWeaponPow(ItemVar, StatVar, Str, Dex, Luc);
        }

        /// <summary>
        /// Recomputes after an upgrade so the new grade or level reaches the stats.
        /// </summary>
        protected override void PrivateComplete()
        {
            CalcStat();
        }
    }

    /// <summary>
    /// Upper-body armor. Its constructor leaves EquipType unset, and ItemCreator.Create assigns
    /// Head or Hand.
    /// </summary>
    public class EquipArmorUpper : Equip
    {
        public ArmorStatInfo        StatInfo;

        public EquipArmorUpper()
        {
            ItemKind    = (int)e_ItemKind.Armor;
            StatType    = e_ItemStatType.ArmorUpper;
        }

        public EquipArmorUpper(EquipArmorUpper that) : base(that)
        {
            StatInfo = that.StatInfo;
        }

        public override CommonItem Clone()
        {
            return new EquipArmorUpper(this);
        }

        /// <summary>
        /// Defence is fDefUpvar * Dur * Luc, floored. Evasion is (Dex + Luc) * fEvaupvar. A missing
        /// stats row returns after the base stats are already overwritten.
        /// </summary>
        public override void CalcStat()
        {
            CommonItemInfo DBInfo = Singleton<TableManager>.Instance.GetItemInfo(TableIndex);
            if (DBInfo == null)
                return;

            ItemVarInfo VarInfo = Singleton<TableManager>.Instance.GetItemVarInfo(DBInfo.iItemVarIdx);
            if (VarInfo == null)
                return;

            CalcFirstStats(DBInfo, VarInfo, StrRange, DexRange, DurRange, LucRange);

            StatsVarInfo StatsVarInfo = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));
            if (StatsVarInfo == null)
                return;

            // Defence
            float fDefence = StatsVarInfo.fDefUpvar * Dur * Luc;
            StatInfo.Def = (ulong)Mathf.FloorToInt(fDefence);

            // Defence Prob
            float fDefenceProb = (float)(Dex + Luc) * StatsVarInfo.fEvaupvar;
            // Example: Dex 10, Luc 5 and fEvaupvar 0.01 give a DefProb of 0.15.
            StatInfo.DefProb = fDefenceProb;

            fPow = CalcItemPow(VarInfo, StatsVarInfo);

            CalcUpgradeReq(VarInfo);

            ItemHelper.CalcArmorUpperOption(this, StatInfo, Grade);
        }

        public override float CalcItemPow(ItemVarInfo ItemVar, StatsVarInfo StatVar)
        {
            return ItemHelper.CalcArmorUpperPow(ItemVar, StatVar, Dur, Dex, Luc);
        }

        protected override void PrivateComplete()
        {
            CalcStat();
        }
    }

    /// <summary>
    /// Outfit armor. It stores both upper and lower defence from the same Dur * Luc product, each
    /// with its own variable.
    /// </summary>
    public class EquipOutfit : Equip
	{
		public OutfitStatInfo StatInfo;

        public EquipOutfit()
		{
            ItemKind  = (int)e_ItemKind.Armor;
            StatType  = e_ItemStatType.Outfit;
            EquipType = e_EquipPartType.Outfit;
		}

        public EquipOutfit(EquipOutfit that) : base(that)
        {
            StatInfo = that.StatInfo;
        }

        public override CommonItem Clone()
        {
            return new EquipOutfit(this);
        }

        public override void CalcStat ()
        {
            CommonItemInfo DBInfo = Singleton<TableManager>.Instance.GetItemInfo(TableIndex);
            if (DBInfo == null)
                return;

            ItemVarInfo ItemVar = Singleton<TableManager>.Instance.GetItemVarInfo(DBInfo.iItemVarIdx);
            if (ItemVar == null)
                return;

            CalcFirstStats (DBInfo, ItemVar, StrRange, DexRange, DurRange, LucRange);

            StatsVarInfo StatsVarInfo = Singleton<TableManager>.Instance.GetStatsInfo (ItemHelper.GetStatVarIndex (DBInfo.iIndex));
            if (StatsVarInfo == null)
                return;
            
            StatInfo.UpperDef = (ulong)Mathf.FloorToInt(StatsVarInfo.fDefUpvar * Dur * Luc);
			StatInfo.LowerDef = (ulong)Mathf.FloorToInt (StatsVarInfo.fDefDownvar * Dur * Luc);

            fPow = CalcItemPow(ItemVar, StatsVarInfo);

            CalcUpgradeReq(ItemVar);

            ItemHelper.CalcOutfitOption(this, StatInfo, Grade);
        }

        /// <summary>
        /// Power uses the same helper as EquipArmorUpper, fed with Dur, Dex and Luc.
        /// </summary>
        public override float CalcItemPow(ItemVarInfo ItemVar, StatsVarInfo StatVar)
        {
            return ItemHelper.CalcArmorUpperPow(ItemVar, StatVar, Dur, Dex, Luc);
        }

        protected override void PrivateComplete()
        {
            CalcStat();
        }
	}

    /// <summary>
    /// Lower-body armor. The constructor leaves EquipType unset, and ItemCreator.Create assigns
    /// Pants or Shoes.
    /// </summary>
    public class EquipArmorLower : Equip
    {
        public ArmorStatInfo        StatInfo;

        public EquipArmorLower()
        {
            ItemKind    = (int)e_ItemKind.Armor;
            StatType    = e_ItemStatType.ArmorLower;
        }

        public EquipArmorLower(EquipArmorLower that) : base(that)
        {
            StatInfo = that.StatInfo;
        }

        public override CommonItem Clone()
        {
            return new EquipArmorLower(this);
        }

        public override void CalcStat()
        {
            CommonItemInfo DBInfo = Singleton<TableManager>.Instance.GetItemInfo(TableIndex);
            if (DBInfo == null)
                return;

            ItemVarInfo VarInfo = Singleton<TableManager>.Instance.GetItemVarInfo(DBInfo.iItemVarIdx);
            if (VarInfo == null)
                return;

            CalcFirstStats(DBInfo, VarInfo, StrRange, DexRange, DurRange, LucRange);

            StatsVarInfo StatsVarInfo = Singleton<TableManager>.Instance.GetStatsInfo(ItemHelper.GetStatVarIndex(DBInfo.iIndex));
            if (StatsVarInfo == null)
                return;

            // Defence
            float fDefence = StatsVarInfo.fDefDownvar * Dur * Luc;
            // Same shape as the upper armor, but uses the lower defence variable fDefDownvar.
            StatInfo.Def = (ulong)Mathf.FloorToInt(fDefence);

            // Defence Prob
            float fDefenceProb = (float)(Dex + Luc) * StatsVarInfo.fEvadnvar;
            // Evasion uses the lower evasion variable fEvadnvar.
            StatInfo.DefProb = fDefenceProb;

            fPow = CalcItemPow(VarInfo, StatsVarInfo);

            CalcUpgradeReq(VarInfo);

            ItemHelper.CalcArmorLowerOption(this, StatInfo, Grade);
        }

        public override float CalcItemPow(ItemVarInfo ItemVar, StatsVarInfo StatVar)
        {
            return ItemHelper.CalcArmorLowerPow(ItemVar, StatVar, Dur, Dex, Luc);
        }

        protected override void PrivateComplete()
        {
            CalcStat();
        }
    }

    /// <summary>
    /// Amulet accessory. It carries attack and double critical, and its CalcStat computes fPow with
    /// its own formula instead of calling CalcItemPow.
    /// </summary>
    public class EquipAmulet : Equip
	{
        public AmuletStatInfo       StatInfo;

        public EquipAmulet()
		{
            ItemKind    = (int)e_ItemKind.Accessory;
            StatType    = e_ItemStatType.Amulet;
            EquipType   = e_EquipPartType.Amulet;
		}

        public EquipAmulet(EquipAmulet that) : base(that)
        {
            StatInfo = that.StatInfo;
        }

        public override CommonItem Clone()
        {
            return new EquipAmulet(this);
        }

        public override void CalcStat ()
		{
            CommonItemInfo DBInfo = Singleton<TableManager>.Instance.GetItemInfo(TableIndex);
            if (DBInfo == null)
                return;

            ItemVarInfo ItemVar = Singleton<TableManager>.Instance.GetItemVarInfo(DBInfo.iItemVarIdx);
            if (ItemVar == null)
                return;

            CalcFirstStats (DBInfo, ItemVar, StrRange, DexRange, DurRange, LucRange);
		
			StatsVarInfo StatsVarInfo = Singleton<TableManager>.Instance.GetStatsInfo (ItemHelper.GetStatVarIndex (DBInfo.iIndex));
            if (StatsVarInfo == null)
                return;
		
			// Upper Attack
			float fUpperAtk = StatsVarInfo.fAtkUpvar * Str * Dex;
			StatInfo.UpperAtk = (ulong)Mathf.FloorToInt (fUpperAtk);
			
			// Lower Attack
			float fLowerAtk = StatsVarInfo.fAtkDownvar * Str * Dex;
            StatInfo.LowerAtk = (ulong)Mathf.FloorToInt(fLowerAtk);

			// fCritical stays local and is used only in the power formula; only DoubleCritical is
			// stored in StatInfo.
			float fCritical = Luc * StatsVarInfo.fCrivar;
			StatInfo.DoubleCritical = Luc * StatsVarInfo.fDcrivar;

			// Example: fAtkTransVar 0.1, attacks 100 + 60, fCritical 0.2 and DoubleCritical 0.05
			// give 0.1 * 160 * 1.25 = 20.
			fPow = ItemVar.fAtkTransVar * (StatInfo.UpperAtk + StatInfo.LowerAtk) * (1.0f + fCritical + StatInfo.DoubleCritical);
		
			CalcUpgradeReq(ItemVar);

            ItemHelper.CalcAmuletOption(this, StatInfo, Grade);
		}

        /// <summary>
        /// CalcStat does not use this override; it remains available to callers that ask for power
        /// directly.
        /// </summary>
        public override float CalcItemPow(ItemVarInfo ItemVar, StatsVarInfo StatVar)
        {
            return ItemHelper.CalcAmuletPow(ItemVar, StatVar, Str, Dex, Luc);
        }

        protected override void PrivateComplete()
        {
            CalcStat();
        }
    }

    /// <summary>
    /// Ring accessory. It provides HP from Str and Dur, and both evasion values from Dex and Luc.
    /// </summary>
    public class EquipRing : Equip
	{
        public RingStatInfo         StatInfo;

        public EquipRing()
        {
            ItemKind    = (int)e_ItemKind.Accessory;
            StatType    = e_ItemStatType.Ring;
            EquipType   = e_EquipPartType.Ring;
        }

        public EquipRing(EquipRing that) : base(that)
        {
            StatInfo = that.StatInfo;
        }

		public override CommonItem Clone()
		{
            return new EquipRing(this);
		}

        public override void CalcStat ()
		{
            CommonItemInfo DBInfo = Singleton<TableManager>.Instance.GetItemInfo(TableIndex);
            if (DBInfo == null)
                return;

            ItemVarInfo ItemVar = Singleton<TableManager>.Instance.GetItemVarInfo(DBInfo.iItemVarIdx);
            if (ItemVar == null)
                return;

            CalcFirstStats (DBInfo, ItemVar, StrRange, DexRange, DurRange, LucRange);

			StatsVarInfo StatsVarInfo = Singleton<TableManager>.Instance.GetStatsInfo (ItemHelper.GetStatVarIndex (DBInfo.iIndex));
            if (StatsVarInfo == null)
                return;

            // Example: fHpvar2 0.5 with Str 20 and Dur 10 gives HP 100.
            float fHP = StatsVarInfo.fHpvar2 * Str * Dur;
			StatInfo.HP = (long)Mathf.Floor (fHP);

			// Power is HP scaled by fHpTransVar; for example, 0.2 * 100 = 20.
			fPow = ItemVar.fHpTransVar * StatInfo.HP;
			// Both evasion values use the same Dex + Luc sum, with the upper and lower variables
			// respectively.
			StatInfo.UpperDefProb = (Dex + Luc) * StatsVarInfo.fEvaupvar;
			StatInfo.LowerDefProb = (Dex + Luc) * StatsVarInfo.fEvadnvar;

            CalcUpgradeReq(ItemVar);

            ItemHelper.CalcRingOption(this, StatInfo, Grade);
		}

        public override float CalcItemPow(ItemVarInfo ItemVar, StatsVarInfo StatVar)
        {
            return ItemHelper.CalcRingPow(ItemVar, StatVar, Str, Dur);
        }

        protected override void PrivateComplete()
        {
            CalcStat();
        }
	}

	/// <summary>
	/// Factory for items. Init and Release only pass through to the singleton base, and the
	/// creation methods are static.
	/// </summary>
	public class ItemCreator : Singleton<ItemCreator>
	{
		public override void Init ()
		{
			base.Init ();
		}

		public override void Release ()
		{
			base.Release ();
		}

        /// <summary>
        /// Returns null when the kind/type pair does not map to an Equip subclass, for example a
        /// kind outside weapon, armor and accessory.
        /// </summary>
        public static Equip CreateEquip(int ItemKind, int ItemType)
        {
            CommonItem BaseItem = Create(ItemKind, ItemType);

            Equip NewEquip = BaseItem as Equip;

            return NewEquip;
        }

		/// <summary>
		/// Wraps the created item with a count of 1. BaseInfo is null for armor or accessory types
		/// that have no mapping.
		/// </summary>
		public static InvenItem CreateInvenItem(int ItemKind, int ItemType)
		{
            InvenItem BaseItem = new InvenItem();
            BaseItem.BaseInfo = Create(ItemKind, ItemType);

			return BaseItem;
		}

        /// <summary>
        /// Weapon accepts any type. Armor types 1-5 map to head, hand, outfit, pants and shoes.
        /// Accessory types 1-2 map to ring and amulet. Any other kind becomes a plain CommonItem,
        /// and unmapped armor or accessory types return null.
        /// </summary>
        protected static CommonItem Create(int ItemKind, int ItemType)
        {
            CommonItem NewItem = null;

            switch((e_ItemKind)ItemKind)
            {
                case e_ItemKind.Weapon:
                    NewItem = new EquipWeapon();
                    NewItem.ItemType = ItemType;
                    break;
                case e_ItemKind.Armor:
                    switch(ItemType)
                    {
                        case 1:
                            {
                                NewItem = new EquipArmorUpper();
                                // The cast only gives typed access for setting EquipType; cases 2,
                                // 4 and 5 do the same with an object initializer.
                                EquipArmorUpper Item = NewItem as EquipArmorUpper;
                                Item.EquipType = e_EquipPartType.Head;
                                NewItem.ItemType = ItemType;
                            }
                            break;
                        case 2:
                            NewItem = new EquipArmorUpper { EquipType = e_EquipPartType.Hand };
                            NewItem.ItemType = ItemType;
                            break;
                        case 3:
                            EquipOutfit EquipItem = new EquipOutfit();
                            NewItem = EquipItem;
                            NewItem.ItemType = ItemType;
                            break;
                        case 4:
                            NewItem = new EquipArmorLower { EquipType = e_EquipPartType.Pants };
                            NewItem.ItemType = ItemType;
                            break;
                        case 5:
                            NewItem = new EquipArmorLower { EquipType = e_EquipPartType.Shoes };
                            NewItem.ItemType = ItemType;
                            break;
                    }
                    break;
                case e_ItemKind.Accessory:
                    switch(ItemType)
                    {
                        case 1:
                            NewItem = new EquipRing();
                            NewItem.ItemType = ItemType;
                            break;
                        case 2:
                            NewItem = new EquipAmulet();
                            NewItem.ItemType = ItemType;
                            break;
                    }
                    break;
                // Any kind without its own case, including Neutrality, yields a non-equipable base
                // item.
                default:
                    NewItem = new CommonItem();
                    NewItem.ItemType = ItemType;
                    break;
            }

            return NewItem;
        }
	}
}
