// Part of the server stand-in (stubs/GameServer): the equipment packets. itemlist (a hero's bag), changeequipment,
// lockitems, detailitem (reinforce/upgrade cost), reinforce, upgrade, itemcompleteknow (finish now for diamonds),
// sellitem, setautosell, and auto-sell of new drops (the autosell push).
// Amounts are the client's own formulas (ItemHelper) on the item's Itemdb/ItemVarinfo/StatsVarinfo rows, with the
// item power as ReinforceComplete computes it (CalcItemPow without the add-stat): sell gold CalcSellPrice, reinforce
// gold/powder/seconds CalcReinforceGold/Powder/ReqTime, upgrade gold/powder/seconds CalcUpgradeMoney/ReqTime
// (at least 1 second); finish-now diamonds Helper.GetCompleteCost of the seconds left.
// Rules: reinforce raises the level by one, up to ItemVarinfo i_ItemLvPlus x grade + i_ItemLvBase (Equip.GetMaxLevel);
// upgrade raises the grade by one (level back to 1) while below the RateInfo grade limit of the item's i_Rare; one
// upgrade at a time per item. Wearing: a weapon fits its hero's type, other pieces anyone or their i_UseType; an
// outfit turns its wearer into the costume set its i_CharacterIndex names (the hero's table index changes). A finished upgrade is applied when the item is next touched; itemlist names the ones
// it applied in list_Complete. A locked, worn or upgrading item can't be sold (the whole sale is refused).
// Auto-sell: setautosell stores the grade (0 = off) and sells the hero's unlocked bag items whose grade limit
// (RateInfo i_GradeLimit) is at or below it, as the client's Panel_AutoSell removes them; while it is on, a new
// drop of such a grade is sold before the reply that made it goes out. The gold comes as the autosell push.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace GameServer
{
	partial class Account
	{
		/// <summary>A piece of equipment of this account (worn or in a bag), or null.</summary>
		public Item FindOwnedItem(string uid)
		{
			foreach (Character character in Characters)
			{
				Item item = Items.Find(character, uid);
				if (item != null)
					return item;
			}
			return null;
		}

		/// <summary>A piece of equipment of any account, by its UID.</summary>
		public static Item FindAnyItem(string uid)
		{
			foreach (Character character in ByCharUid.Values)
			{
				Item item = Items.Find(character, uid);
				if (item != null)
					return item;
			}
			return null;
		}
	}

	static class Items
	{
		const int Reinforce = 1, Upgrade = 2;   // ItemDefine.e_UpgradeMode

		public static void Map(WebApplication app)
		{
			Packets.RouteCharacter(app, "itemlist", "s_charIndx", ItemList);
			Packets.RouteCharacter(app, "changeequipment", "s_charIndx", ChangeEquipment);
			Packets.RouteCharacter(app, "lockitems", "s_charIndx", LockItems);
			Packets.Route(app, "detailitem", DetailItem);
			Packets.RouteAccount(app, "reinforce", (account, req) => Start(account, req, Reinforce));
			Packets.RouteAccount(app, "upgrade", (account, req) => Start(account, req, Upgrade));
			Packets.RouteAccount(app, "itemcompleteknow", CompleteNow);
			Packets.RouteAccount(app, "sellitem", SellItem);
			Packets.RouteAccount(app, "setautosell", SetAutoSell);
		}

		/// <summary>The hero's bag. New drops are marked -1 once; finished upgrades are applied and listed in list_Complete.</summary>
		static Dictionary<string, object> ItemList(Character character, Request req)
		{
			SellNewDrops(character.Owner);     // before the list marks the drops seen
			List<object> complete = new List<object>();
			foreach (Item item in character.Equip)
				if (item != null && Settle(item))
					complete.Add(item.Uid);
			List<object> list = new List<object>();
			foreach (Item item in character.Inventory)
			{
				if (Settle(item))
					complete.Add(item.Uid);
				Dictionary<string, object> obj = Login.EquipObj(item);
				if (item.IsNew && item.Status == 0)
					obj["i_Status"] = -1;
				item.IsNew = false;
				list.Add(obj);
			}
			Dictionary<string, object> reply = Packets.Ok();
			reply["s_CharIdx"] = character.Uid;
			reply["list_Item"] = list;
			reply["list_Complete"] = complete;
			return reply;
		}

		/// <summary>Wears a bag item in its slot; the piece worn there goes to the bag.</summary>
		static Dictionary<string, object> ChangeEquipment(Character character, Request req)
		{
			int slot = req.Int("i_slot", -1);
			Item item = character.Inventory.Find(i => i.Uid == req.Str("s_itemIndx"));
			if (item == null || item.Slot != slot || !Wearable(character, item))
				return Packets.Error(ErrorId.NotExistIndex);
			character.Inventory.Remove(item);
			if (character.Equip[slot] != null)
				character.Inventory.Add(character.Equip[slot]);
			character.Equip[slot] = item;
			WearOutfit(character, item);
			Dictionary<string, object> reply = Packets.Ok();
			reply["i_Equipslot"] = slot;
			reply["s_ItemIndex"] = item.Uid;
			return reply;
		}

		/// <summary>list_Items [{s_UID, i_Lock}] of the hero's items.</summary>
		static Dictionary<string, object> LockItems(Character character, Request req)
		{
			List<KeyValuePair<Item, bool>> changes = new List<KeyValuePair<Item, bool>>();
			foreach (JsonElement entry in List(req, "list_Items"))
			{
				JsonElement uid, flag;
				if (entry.ValueKind != JsonValueKind.Object || !entry.TryGetProperty("s_UID", out uid) || uid.ValueKind != JsonValueKind.String)
					return Packets.Error(ErrorId.NotExistIndex);
				Item item = Find(character, uid.GetString());
				if (item == null)
					return Packets.Error(ErrorId.NotExistIndex);
				bool locked = entry.TryGetProperty("i_Lock", out flag) && (flag.ValueKind == JsonValueKind.True || (flag.ValueKind == JsonValueKind.Number && flag.GetDouble() != 0));
				changes.Add(new KeyValuePair<Item, bool>(item, locked));
			}
			foreach (KeyValuePair<Item, bool> change in changes)
				change.Key.Lock = change.Value;
			return Packets.Ok();
		}

		/// <summary>What a reinforce and an upgrade of the item would cost (the client shows the one it asked for).</summary>
		static Dictionary<string, object> DetailItem(Request req)
		{
			Item item = Account.FindAnyItem(req.Str("s_itemidx"));
			if (item == null)
				return Packets.Error(ErrorId.NotExistIndex);
			Settle(item);
			Cost reinforce = ReinforceCost(item), upgrade = UpgradeCost(item);
			Dictionary<string, object> reply = Packets.Ok();
			reply["json_Reinforce"] = new Dictionary<string, object> { { "reqgold", reinforce.Gold }, { "reqpowder", reinforce.Powder }, { "reqtime", reinforce.Seconds } };
			reply["json_Upgrade"] = new Dictionary<string, object> { { "reqgold", upgrade.Gold }, { "reqpowder", upgrade.Powder }, { "reqtime", upgrade.Seconds } };
			return reply;
		}

		/// <summary>Pays and starts a reinforce or upgrade; the reply has the balances and the end time.</summary>
		static Dictionary<string, object> Start(Account account, Request req, int mode)
		{
			Item item = account.FindOwnedItem(req.Str("s_itemIndx"));
			if (item == null)
				return Packets.Error(ErrorId.NotExistIndex);
			Settle(item);
			if (item.Status == Reinforce)
				return Packets.Error(ErrorId.AlreadyReinforce);
			if (item.Status == Upgrade)
				return Packets.Error(ErrorId.AlreadyUpgrade);
			if (mode == Reinforce ? item.Level >= MaxLevel(item) : item.Grade >= GradeLimit(item))
				return Packets.Error(ErrorId.NotExistIndex);
			Cost cost = mode == Reinforce ? ReinforceCost(item) : UpgradeCost(item);
			if (account.Gold < cost.Gold)
				return Packets.Error(ErrorId.NotEnoughGold);
			if (account.Powder < cost.Powder)
				return Packets.Error(ErrorId.NotEnoughPowder);

			account.Gold -= cost.Gold;
			account.Powder -= cost.Powder;
			item.Status = mode;
			item.CompleteMs = Account.NowMs() + cost.Seconds * 1000L;

			Dictionary<string, object> reply = Packets.Ok();
			reply["s_ItemIdx"] = item.Uid;
			reply["i_Gold"] = account.Gold;
			reply["i_MoneyPowder"] = account.Powder;
			reply["l_Time"] = item.CompleteMs;
			return reply;
		}

		/// <summary>Finishes the item's running upgrade for diamonds (Helper.GetCompleteCost of the seconds left).</summary>
		static Dictionary<string, object> CompleteNow(Account account, Request req)
		{
			Item item = account.FindOwnedItem(req.Str("s_itemIndx"));
			if (item == null || item.Status == 0)
				return Packets.Error(ErrorId.NotExistIndex);
			int cash = CompleteCost(Math.Max(0, item.CompleteMs - Account.NowMs()) / 1000f);
			if (account.Cash < cash)
				return Packets.Error(ErrorId.NotEnoughCash);
			account.Cash -= cash;
			Finish(item);

			Dictionary<string, object> reply = Packets.Ok();
			reply["s_ItemIdx"] = item.Uid;
			reply["i_Cash"] = account.Cash;
			reply["i_Powder"] = account.Powder;
			reply["i_Grade"] = item.Grade;
			reply["i_Level"] = item.Level;
			return reply;
		}

		/// <summary>Sells the listed bag items of the hero (all or none); the reply is the gold total.</summary>
		static Dictionary<string, object> SellItem(Account account, Request req)
		{
			Character character = account.GetCharacter(req.Str("s_charIndx"));
			if (character == null)
				return Packets.Error(ErrorId.NotExistIndex);
			List<Item> sold = new List<Item>();
			foreach (JsonElement entry in List(req, "list_indexs"))
			{
				string uid = entry.ValueKind == JsonValueKind.String ? entry.GetString() : entry.GetRawText();
				Item item = character.Inventory.Find(i => i.Uid == uid);
				if (item == null || item.Lock || sold.Contains(item))
					return Packets.Error(ErrorId.NotExistIndex);
				Settle(item);
				if (item.Status == Reinforce)
					return Packets.Error(ErrorId.AlreadyReinforce);
				if (item.Status == Upgrade)
					return Packets.Error(ErrorId.AlreadyUpgrade);
				sold.Add(item);
			}
			foreach (Item item in sold)
			{
				account.Gold += SellPrice(item);
				character.Inventory.Remove(item);
			}
			Dictionary<string, object> reply = Packets.Ok();
			reply["i_Gold"] = account.Gold;
			return reply;
		}

		/// <summary>Stores the auto-sell grade (0 = off) and sells the hero's bag items it covers.</summary>
		static Dictionary<string, object> SetAutoSell(Account account, Request req)
		{
			Character character = account.GetCharacter(req.Str("s_CharIdx"));
			int grade = req.Int("i_SellGrade");
			if (character == null || grade < 0)
				return Packets.Error(ErrorId.NotExistIndex);
			account.AutoSell = grade;
			if (grade > 0)
				AutoSell(account, character, false);
			return Packets.Ok();
		}

		/// <summary>While auto-sell is on, sells every hero's new drops it covers (Push.Append runs this before each reply).</summary>
		public static void SellNewDrops(Account account)
		{
			if (account.AutoSell <= 0)
				return;
			foreach (Character character in account.Characters)
				AutoSell(account, character, true);
		}

		static void AutoSell(Account account, Character character, bool onlyNew)
		{
			long gold = 0;
			foreach (Item item in character.Inventory.ToArray())
			{
				if ((onlyNew && !item.IsNew) || item.Lock || item.Status != 0 || GradeLimit(item) > account.AutoSell)
					continue;
				gold += SellPrice(item);
				character.Inventory.Remove(item);
			}
			if (gold <= 0)
				return;
			account.Gold += gold;
			Push.Send(account, "autosell", new Dictionary<string, object> { { "i_AddGold", gold } });
		}

		// ---- items ----

		/// <summary>The hero's item (worn or in the bag) with this UID, or null.</summary>
		public static Item Find(Character character, string uid)
		{
			if (string.IsNullOrEmpty(uid))
				return null;
			foreach (Item item in character.Equip)
				if (item != null && item.Uid == uid)
					return item;
			return character.Inventory.Find(i => i.Uid == uid);
		}

		/// <summary>Weapons only for their hero's type (Itemdb i_CharacterIndex: the hero, whatever costume it wears),
		/// the rest for anyone or the named hero type (i_UseType; an outfit's i_CharacterIndex is its costume set).</summary>
		static bool Wearable(Character character, Item item)
		{
			Dictionary<string, object> row = Tables.Item(item.Index);
			if (row == null)
				return false;
			int hero = Tables.Int(row, "i_CharacterIndex");
			int useType = Tables.Int(row, "i_UseType");
			return (hero == 0 || item.Kind != 1 || (hero / 10000) % 100 == character.HeroType) && (useType == 0 || useType == character.HeroType);
		}

		/// <summary>An outfit turns its wearer into the costume set it names (the client's EquipItemCharChange).</summary>
		static void WearOutfit(Character character, Item item)
		{
			Dictionary<string, object> row = Tables.Item(item.Index);
			int costume = row == null ? 0 : Tables.Int(row, "i_CharacterIndex");
			if (item.Kind == 2 && item.Type == 3 && costume != 0)
				character.TableIdx = costume;
		}

		/// <summary>Applies a finished upgrade; true when it did.</summary>
		static bool Settle(Item item)
		{
			if (item.Status == 0 || item.CompleteMs > Account.NowMs())
				return false;
			Finish(item);
			return true;
		}

		static void Finish(Item item)
		{
			if (item.Status == Reinforce)
				item.Level += 1;
			else if (item.Status == Upgrade)
			{
				item.Grade += 1;
				item.Level = 1;
			}
			item.Status = 0;
			item.CompleteMs = 0;
		}

		/// <summary>RateInfo i_GradeLimit of the item's rarity (BaseInfo.GradeLimit on the client).</summary>
		public static int GradeLimit(Item item)
		{
			Dictionary<string, object> row = Tables.Row("Basedb", "SELECT i_GradeLimit FROM RateInfo WHERE i_Rate = $0", item.Rare);
			return row == null ? 0 : Tables.Int(row, "i_GradeLimit");
		}

		/// <summary>Equip.GetMaxLevel.</summary>
		static int MaxLevel(Item item)
		{
			Dictionary<string, object> var = VarRow(item);
			if (var == null || item.Grade >= 7)
				return 999;
			return Tables.Int(var, "i_ItemLvPlus") * item.Grade + Tables.Int(var, "i_ItemLvBase");
		}

		// ---- amounts (the client's ItemHelper formulas) ----

		struct Cost
		{
			public long Gold;
			public int Powder;
			public int Seconds;
		}

		static Dictionary<string, object> VarRow(Item item)
		{
			Dictionary<string, object> row = Tables.Item(item.Index);
			return row == null ? null : Tables.ItemVar(Tables.Int(row, "i_ItemVarId"));
		}

		/// <summary>ItemHelper.CalcReinforceGold / CalcReinforcePowder / CalcReinforceReqTime.</summary>
		static Cost ReinforceCost(Item item)
		{
			Dictionary<string, object> var = VarRow(item);
			if (var == null)
				return new Cost { Seconds = 1 };
			float basis = Power(item) * F(var, "f_ReinforceCalcVar") * item.Level * (float)Math.Pow(item.Grade, F(var, "f_ReinforceGradeVar"));
			return new Cost
			{
				Gold = (long)Math.Floor(basis * F(var, "f_GoldCalcVar") / 10) * 10,
				Powder = (int)Math.Floor(basis * F(var, "f_PowderCalcVar")),
				Seconds = Math.Max(1, (int)Math.Floor(basis * F(var, "f_TimeCalcVar"))),
			};
		}

		/// <summary>ItemHelper.CalcUpgradeMoney (gold, powder) / CalcUpgradeReqTime.</summary>
		static Cost UpgradeCost(Item item)
		{
			Dictionary<string, object> var = VarRow(item);
			if (var == null)
				return new Cost { Seconds = 1 };
			float basis = Power(item) * F(var, "f_UpgradeCalcVar") * item.Level * (float)Math.Pow(item.Grade, F(var, "f_UpgradeVar"));
			return new Cost
			{
				Gold = (long)Math.Floor(basis * F(var, "f_GoldCalcVar") * 0.1f) * 10,
				Powder = (int)Math.Floor(basis * F(var, "f_PowderCalcVar")),
				Seconds = Math.Max(1, (int)Math.Floor(basis * F(var, "f_TimeCalcVar"))),
			};
		}

		/// <summary>ItemHelper.CalcSellPrice: by the Itemdb sell currency, never below 2.</summary>
		public static long SellPrice(Item item)
		{
			Dictionary<string, object> row = Tables.Item(item.Index);
			Dictionary<string, object> var = VarRow(item);
			if (row == null || var == null)
				return 0;
			float money;
			switch (Tables.Int(row, "i_SellCurrency"))
			{
				case 1: money = F(var, "f_GoldCalcVar"); break;
				case 2: money = F(var, "f_PowderCalcVar"); break;
				case 3: money = F(var, "f_EssenceCalcVar"); break;
				case 4: money = F(var, "f_CrystalCalcVar"); break;
				case 5: money = 0f; break;
				default: return 0;
			}
			float price = Power(item) * F(var, "f_SellCalcVar") * money * item.Level * (float)Math.Pow(Tables.Int(row, "i_Grade"), F(var, "f_SellGradeVar")) * 0.1f;
			return Math.Max(2, (long)Math.Floor(price) * 10);
		}

		/// <summary>Helper.GetCompleteCost (finish now, in diamonds): 1 under a minute, a diamond a minute under 15,
		/// then floor(m^0.75 + 7).</summary>
		internal static int CompleteCost(float seconds)
		{
			float minutes = (float)Math.Floor(seconds / 60f);
			if (minutes < 1f)
				return 1;
			if (minutes < 15f)
				return (int)minutes;
			return (int)Math.Floor(Math.Pow(minutes, 0.75f) + 7);
		}

		/// <summary>ItemHelper.CalcItemPow(row, var, ranges, grade, level, false).</summary>
		static float Power(Item item)
		{
			Dictionary<string, object> row = Tables.Item(item.Index);
			Dictionary<string, object> var = VarRow(item);
			Dictionary<string, object> stat = row == null ? null : Tables.Row("CharStatdb", "SELECT * FROM StatsVarinfo WHERE i_Index = $0", (item.Index / 10000000) * 10000000);
			if (var == null || stat == null)
				return 0f;
			int str = FirstStat(row, var, item.Grade, item.Level, "i_StrBase", item.Str);
			int dex = FirstStat(row, var, item.Grade, item.Level, "i_DexBase", item.Dex);
			int dur = FirstStat(row, var, item.Grade, item.Level, "i_DurBase", item.Dur);
			int luc = FirstStat(row, var, item.Grade, item.Level, "i_LucBase", item.Luk);
			int kind = Tables.Int(row, "i_Kind"), type = Tables.Int(row, "i_Type");
			if (kind == 1 || (kind == 3 && type == 1))
			{
				// CalcWeaponPow / CalcAmuletPow
				float up = (float)Math.Floor(F(stat, "f_AtkUpvar") * str * dex);
				float down = (float)Math.Floor(F(stat, "f_AtkDownvar") * str * dex);
				return F(var, "f_AtkTransVar") * (up + down) * (1 + luc * F(stat, "f_Crivar") + luc * F(stat, "f_Dcrivar"));
			}
			if (kind == 2 && type >= 1 && type <= 5)
			{
				// CalcArmorUpperPow / CalcArmorLowerPow
				float up = (float)Math.Floor(F(stat, "f_DefUpvar") * dur * luc);
				float down = (float)Math.Floor(F(stat, "f_DefDownvar") * dur * luc);
				return (up + down) * (1 + (dex + luc) * F(stat, "f_Evaupvar") + (dex + luc) * F(stat, "f_Evadnvar")) * F(var, "f_DefTransVar");
			}
			if (!((kind == 3 && type == 2) || kind == 4 || kind == 5))
				return 0f;
			// CalcRingPow (rings, Etc and ExCombo)
			return (float)Math.Floor(F(stat, "f_Hpvar2") * str * dur) * F(var, "f_HpTransVar");
		}

		/// <summary>ItemHelper.CalcFirstStats without the add-stat.</summary>
		static int FirstStat(Dictionary<string, object> row, Dictionary<string, object> var, int grade, int level, string column, int range)
		{
			int sum = Tables.Int(row, "i_StrBase") + Tables.Int(row, "i_DexBase") + Tables.Int(row, "i_DurBase") + Tables.Int(row, "i_LucBase");
			if (sum == 0)
				return 0;
			int value = Tables.Int(row, column);
			float gradeVar = Tables.Int(var, "i_StatsCalcGradeVar") * grade * 0.01f;
			float lvVar = Tables.Int(var, "i_StatsCalcLvVar") * (level + Tables.Int(var, "i_ItemLvPlus") * 0.5f * (float)Math.Pow(grade - 1, 2)) / (sum * 100f);
			float result = (1 + range * 0.01f) * gradeVar * (lvVar * (float)Math.Pow(value, 2) + value);
			return (int)Math.Floor(result);
		}

		static float F(Dictionary<string, object> row, string column)
		{
			return Tables.Float(row, column);
		}

		/// <summary>The elements of a JSON array key of the request (none when absent).</summary>
		static List<JsonElement> List(Request req, string key)
		{
			List<JsonElement> list = new List<JsonElement>();
			if (!req.Has(key))
				return list;
			using (JsonDocument doc = JsonDocument.Parse(req.Str(key)))
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Array)
					return list;
				foreach (JsonElement element in doc.RootElement.EnumerateArray())
					list.Add(element.Clone());
			}
			return list;
		}
	}
}
