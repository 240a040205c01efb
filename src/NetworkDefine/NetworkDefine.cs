/*
 * Declares the network protocol identifiers, the server error codes and the server host names.
 * e_ProtocolID is numbered implicitly from None = 0, so inserting or reordering a member shifts
 * every later value. e_ServerErrorId uses explicit codes grouped by thousands, and they are listed
 * out of numeric order.
 */
using UnityEngine;
using System;

namespace NetworkDefine
{
	public enum e_ProtocolID
	{
		/// <summary>
		/// Account_Login is 1 and each following member is one more, including across the
		/// blank-line groups, so Max is one past AutoSell.
		/// </summary>
		None = 0,
		Account_Login,
		Account_LoginFB,
        Account_Google,
		Account_Character_Info,
		Account_Character_Append,
		Account_NickName,
		Account_Find,
		Account_Override,
		Account_UseCoupon,
        Account_ListDailyReward,
        Account_GetDailyReward,
        Account_BasicDaily,
        Account_AdvanceDaily,
		Character_RemainHp,

        Ads_View,
        AdsDia_View,

		Buff_Status,
		Buff_Clear,

		Battle_GetMoney,
		Battle_GetExp,
		Battle_SlotLevelUp,
		Battle_Rebirth,
		Battle_CharChange,
		Battle_StageFail,
		Battle_StageContinue,
		Battle_HardCore_Start,
		Battle_HardCore_StageClear,
		Battle_HardCore_End,

		Pvp_Open,
		Pvp_ReadyStatus,
		Pvp_SlotUp,
		Pvp_Search,
		Pvp_Start,
		Pvp_End,
		Pvp_History,
		Pvp_Reconnect,
		Pvp_Rank,
		Pvp_SeasonReward,

		Combo_GetComboStatus,
		Combo_GetComboTree,
		Combo_Unlock,
		Combo_UnlockNow,
		Combo_EqiupCombo,
		Combo_EqiupExCombo,

		Item_Check,
		Item_CompleteCheck,
		Item_Detail,
		Item_Equipment,
		Item_Gamble,
		Item_Buy,
		Item_Sell,
		Item_Reinforce,
		Item_Upgrade,
		Item_CompleteNow,
		Item_LockUnlock,
		Item_SetAutoSell,

		Achievement_GetList,
		Achievement_Reward,

		Passive_Inquiry,
		Passive_LevelUp,

		Cheat_Gold,
		Cheat_HardCoreTicket,
		Cheat_Level,
        Cheat_Daily,

		Version,

		IAP_Android,
		IAP_OneStore,

        ReciveAchivements,

        AutoSell,
		Max,
	}

	public enum e_ServerErrorId
	{
		/// <summary>
		/// Because the codes are set explicitly, the listing order does not matter. NotEnoughCash
		/// (2002) appears after 3012 but keeps its own value.
		/// </summary>
		Succeed = 0,

		AlreadyAuth = 1111,

		NotEnoughGold = 2001,
		NotAbleRewardCash = 2010,
		LowLevel = 2011,
		ReqSkillPoint = 2012,
		AlreadyUnlock = 3001,
		NeedSlotPrerequisites = 3010,
		NeedPrerequisites = 3011,
		NotExistIndex = 3012,
		NotEnoughCash = 2002,
		NotEnoughPowder = 2003,
		NotEnoughEssence = 2004,
		AlreadyReinforce = 4005,
		AlreadyUpgrade = 4006,

		InventoryFull = 4010,
		AlreadyUnlockNow = 3013,
		AlreadyEquiped = 3014,

        RemainTimeCombo = 3015,

		NickName_Over_Text_Count = 5011, 
		NickName_Already_Name = 5012,
		NickName_Text_NotEnough = 5013,	
		NickName_Wrong_Text = 5015,

		InvalidateAchivementIndex = 6010,
		AlreadyRewardAchivment = 6011,

		NotAbleRewardAchivment = 6012,

		NeedClientVersionUp = 7020,
		Coupon_NotFindCode = 8001,
		Coupon_Already_Use = 8002,
		Coupon_OldVer = 8003,
			
		/// <summary>
		/// Max follows Coupon_OldVer and so equals 8004, which is one past the last code rather
		/// than a member count.
		/// </summary>
		Max,
	}

	/// <summary>
	/// Holds host names only, with no scheme. The fields are static and not readonly, so they can
	/// be reassigned at runtime.
	/// </summary>
	static class HttpPath
	{
		public static string Deveolp_Path = "devserver.gameserver.example";
        public static string Build_Test_Path = "testserver.gameserver.example";
		public static string Build_Path = "live.gameserver.example";
	}
}
