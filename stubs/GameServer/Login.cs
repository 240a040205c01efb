// Part of the server stand-in (stubs/GameServer): the login chain packets. Auth / AuthSNS (log in or make
// an account), findauth / overrideauth (SNS link), nickname, then what the client asks before the battle:
// inquirypvpcombo, inquiryachivements, getcharacterstatus, inquirypassive, endhard.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;

namespace GameServer
{
	static class Login
	{
		const int NickNameMin = 2;      // the client's own check (Panel_NickName.OnOk)
		const int NickNameMax = 12;

		public static void Map(WebApplication app)
		{
			Packets.Route(app, "Auth", Auth);
			Packets.Route(app, "AuthSNS", AuthSns);
			Packets.Route(app, "findauth", FindAuth);
			Packets.RouteAccount(app, "overrideauth", OverrideAuth);
			Packets.RouteAccount(app, "nickname", NickName);
			Packets.RouteAccount(app, "inquirypvpcombo", InquiryPvpCombo);
			Packets.RouteAccount(app, "inquiryachivements", InquiryAchievements);
			Packets.RouteCharacter(app, "getcharacterstatus", "s_character", CharacterStatus);
			Packets.RouteCharacter(app, "inquirypassive", "s_charIdx", InquiryPassive);
			Packets.RouteAccount(app, "endhard", EndHard);
		}

		/// <summary>An app older than the newest one (GAME_APKVER, as the patch server gives it) must update; 0 = no bundle build.</summary>
		static bool IsOldVersion(Request req)
		{
			int newest;
			int.TryParse(Patch.Setting("GAME_APKVER", "0"), out newest);
			int ver = req.Int("s_Ver");
			return ver != 0 && ver < newest;
		}

		/// <summary>Guest login: the stored UUID, or a new account when it is empty. A UUID this run does not know
		/// (the server keeps accounts only while it runs) gets a new account under that UUID.</summary>
		static Dictionary<string, object> Auth(Request req)
		{
			if (IsOldVersion(req))
				return Packets.Error(ErrorId.NeedClientVersionUp);
			string uuid = req.Str("s_UUID");
			Account account = Account.Find(uuid) ?? Account.Create(uuid);
			return AccountReply(account);
		}

		/// <summary>SNS login (i_Type 1 Facebook, 2 Google): the account linked to the token, or a new one linked to it.</summary>
		static Dictionary<string, object> AuthSns(Request req)
		{
			if (IsOldVersion(req))
				return Packets.Error(ErrorId.NeedClientVersionUp);
			string token = req.Str("s_Token");
			if (token == string.Empty)
				return Packets.Error(ErrorId.NotExistIndex);
			Account account = Account.FindBySns(token);
			if (account == null)
			{
				account = Account.Create(null);
				account.SnsToken = token;
				account.SnsType = req.Int("i_Type");
			}
			return AccountReply(account);
		}

		/// <summary>The account an SNS token belongs to; s_UUID empty when none.</summary>
		static Dictionary<string, object> FindAuth(Request req)
		{
			Account account = Account.FindBySns(req.Str("s_Token"));
			Dictionary<string, object> reply = Packets.Ok();
			reply["s_UUID"] = account != null ? account.Uuid : string.Empty;
			return reply;
		}

		/// <summary>Links the SNS token to the account. A token linked to another account moves here: the client sends
		/// this after findauth found none, or when the user chose to link the current account (MyAccount.Account_Connect).</summary>
		static Dictionary<string, object> OverrideAuth(Account account, Request req)
		{
			string token = req.Str("s_Token");
			if (token == string.Empty)
				return Packets.Error(ErrorId.NotExistIndex);
			Account other = Account.FindBySns(token);
			if (other != null && other != account)
				other.SnsToken = null;
			account.SnsToken = token;
			account.SnsType = req.Int("i_Type");
			return Packets.Ok();
		}

		static Dictionary<string, object> NickName(Account account, Request req)
		{
			string nick = req.Str("s_NickName").Trim();
			if (nick.Length < NickNameMin)
				return Packets.Error(ErrorId.NickName_Text_NotEnough);
			if (nick.Length > NickNameMax)
				return Packets.Error(ErrorId.NickName_Over_Text_Count);
			foreach (char c in nick)
				if (!char.IsLetterOrDigit(c))
					return Packets.Error(ErrorId.NickName_Wrong_Text);
			foreach (string word in Tables.BanWords())
				if (word.Length > 0 && nick.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
					return Packets.Error(ErrorId.NickName_Wrong_Text);
			Account owner = Account.FindByNickName(nick);
			if (owner != null && owner != account)
				return Packets.Error(ErrorId.NickName_Already_Name);

			account.NickName = nick;
			Dictionary<string, object> reply = Packets.Ok();
			reply["s_UUID"] = account.Uuid;
			reply["s_NickName"] = account.NickName;
			return reply;
		}

		static Dictionary<string, object> InquiryPvpCombo(Account account, Request req)
		{
			Dictionary<string, object> reply = Packets.Ok();
			reply["list_ComboBox"] = ComboBox(account.PvpComboSlots, true);
			return reply;
		}

		/// <summary>The active step of each achievement chain, its count taken from the account's progress.</summary>
		static Dictionary<string, object> InquiryAchievements(Account account, Request req)
		{
			List<object> list = new List<object>();
			foreach (AchievementStep step in account.Achievements)
			{
				Dictionary<string, object> row = Tables.Achievement(step.Index);
				if (row == null)
					continue;
				int max = Tables.Int(row, "i_MaxCount");
				int current = Math.Min(account.AchievementCount(step.Index), max);
				account.AchievePushed[step.Index] = current;     // what the client now knows (Achieve.Progress)
				list.Add(new Dictionary<string, object>
				{
					{ "i_Index", step.Index },
					{ "i_Current", current },
					{ "i_Max", max },
					{ "i_Status", step.Status },
				});
			}
			Dictionary<string, object> reply = Packets.Ok();
			reply["list_Achivements"] = list;
			return reply;
		}

		static Dictionary<string, object> CharacterStatus(Character character, Request req)
		{
			Dictionary<string, object> exCombos = new Dictionary<string, object>();
			for (int i = 0; i < character.ExCombo.Length; ++i)
				exCombos["i_Exindex" + i] = character.ExCombo[i];

			Dictionary<string, object> reply = Packets.Ok();
			reply["s_CharIdx"] = character.Uid;
			reply["i_Index"] = character.TableIdx;
			reply["i_Level"] = character.Level;
			reply["i_Exp"] = character.Exp;
			reply["i_TotalExp"] = character.TotalExp;
			reply["i_RemainPoint"] = character.RemainPoint;
			reply["i_Type"] = character.HeroType;
			reply["list_ComboList"] = ComboList(character);
			reply["list_ExComboList"] = exCombos;
			reply["list_Equipments"] = Equipments(character);
			return reply;
		}

		/// <summary>Every passive kind of the table with the hero's level; a finished level-up is applied first.</summary>
		static Dictionary<string, object> InquiryPassive(Character character, Request req)
		{
			long now = Account.NowMs();
			List<object> list = new List<object>();
			foreach (KeyValuePair<int, Passive> pair in character.Passives)
			{
				Passive passive = pair.Value;
				passive.Settle(now);
				list.Add(new Dictionary<string, object>
				{
					{ "iKind", pair.Key },
					{ "iLevel", passive.Level },
					{ "lTime", passive.EndMs == 0 ? 1L : passive.EndMs },
					{ "iStatus", passive.EndMs == 0 ? 0 : 1 },
				});
			}
			Dictionary<string, object> reply = Packets.Ok();
			reply["list_PassiveBuff"] = list;
			return reply;
		}

		/// <summary>Ends the hardcore run (if one is going): the stage it reached, the best stage and total kills.</summary>
		static Dictionary<string, object> EndHard(Account account, Request req)
		{
			Dictionary<string, object> reply = Packets.Ok();
			// The score is the stages cleared (the client's "Score" is BattleHardInfo.CurLevel - 1, its best the
			// highest cleared): the stage the run ended on does not count.
			int cleared = Math.Max(0, account.HardCurrent - 1);
			reply["i_CurrentHard"] = cleared;
			if (cleared > account.HardMax)
				account.HardMax = cleared;
			account.HardCurrent = 0;
			reply["i_MaxHard"] = account.HardMax;
			reply["i_TotalKill"] = account.HardKill;
			return reply;
		}

		// ---- shared reply shapes ----

		/// <summary>What Auth and AuthSNS answer: the whole account.</summary>
		static Dictionary<string, object> AccountReply(Account account)
		{
			Dictionary<string, object> players = new Dictionary<string, object>();
			for (int i = 0; i < account.Characters.Count; ++i)
				players[i.ToString()] = account.Characters[i].Uid;

			Dictionary<string, object> reply = Packets.Ok();
			reply["s_UUID"] = account.Uuid;
			reply["s_Token"] = account.SnsToken ?? account.Uuid;     // the UUID itself when no SNS is linked
			reply["s_NickName"] = account.NickName;
			reply["i_CurrentCharacter"] = account.CurrentSlot;
			reply["i_Unlock"] = account.Unlock;
			reply["list_OwnPlayers"] = players;
			reply["list_ComboBox"] = ComboBox(account.ComboSlots, false);
			reply["i_MoneyGold"] = account.Gold;
			reply["i_MoneyPowder"] = account.Powder;
			reply["i_MoneyEssence"] = account.Essence;
			reply["i_Cash"] = account.Cash;
			reply["i_Timeleap"] = account.Timeleap;
			reply["i_Stage"] = account.Stage;
			reply["i_MaxStage"] = account.MaxStage;
			reply["i_Enemy"] = account.Enemy;
			reply["i_RemainAdsCount"] = account.RemainAds;
			reply["i_Ticket"] = account.Ticket;
			reply["i_Rank"] = account.League;
			reply["i_AutoSell"] = account.AutoSell;
			return reply;
		}

		/// <summary>ComboBoxObj: f_probabilityN (use rate %) and i_upgradeN (gold for the next raise) per slot.</summary>
		internal static Dictionary<string, object> ComboBox(ComboSlot[] slots, bool pvp)
		{
			Dictionary<string, object> box = new Dictionary<string, object>();
			for (int i = 0; i < slots.Length; ++i)
			{
				box["f_probability" + i] = slots[i].Rate;
				box["i_upgrade" + i] = Tables.SlotUpgradeGold(slots[i].Rate, i, pvp);
			}
			return box;
		}

		/// <summary>list_ComboList: the combo in each of the hero's five slots (i_indexN).</summary>
		internal static Dictionary<string, object> ComboList(Character character)
		{
			Dictionary<string, object> combos = new Dictionary<string, object>();
			for (int i = 0; i < character.Combo.Length; ++i)
				combos["i_index" + i] = character.Combo[i];
			return combos;
		}

		/// <summary>list_Equipments: the EquipObj of each of the hero's eight equip slots.</summary>
		internal static List<object> Equipments(Character character)
		{
			List<object> equipments = new List<object>();
			foreach (Item item in character.Equip)
				equipments.Add(EquipObj(item));
			return equipments;
		}

		/// <summary>EquipObj; i_Index carries the lock flags in its last two digits (ItemHelper.ParseIndex).</summary>
		internal static Dictionary<string, object> EquipObj(Item item)
		{
			if (item == null)
				return new Dictionary<string, object> { { "b_Empty", true } };
			Dictionary<string, object> obj = new Dictionary<string, object>
			{
				{ "b_Empty", false },
				{ "s_UID", item.Uid },
				{ "i_Index", item.Index + (item.Lock ? 10 : 0) + (item.PvpLock ? 1 : 0) },
				{ "i_Str", item.Str },
				{ "i_Dex", item.Dex },
				{ "i_Dur", item.Dur },
				{ "i_Luk", item.Luk },
				{ "i_Option", item.Option },
				{ "i_Level", item.Level },
				{ "i_Grade", item.Grade },
				{ "i_Status", item.Status },
				{ "i_Rare", item.Rare },
			};
			if (item.Status > 0)
				obj["l_CompleteTime"] = item.CompleteMs;
			return obj;
		}
	}
}
