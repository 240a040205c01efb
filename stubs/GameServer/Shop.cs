// Part of the server stand-in (stubs/GameServer): the shop, ads, daily rewards and in-app purchase packets.
// buyitem, viewads, viewdiaads, takecash, takebasicdaily, takeadvencedaily, iapandroid / iaponestore.
// buyitem: the Shopinfo row (i_buyidx) costs i_Price x i_Count in the item's i_BuyCurrency (Itemdb for
// equipment, MiscInfo otherwise: 1 gold, 2 powder, 3 essence, 4 diamonds; 5 = real money, refused here: only a
// paid receipt grants it). Several at once only where b_BuyMultyTime. What it gives: equipment -> new pieces in
// the hero's bag (stats rolled as drops are, the reply's NewItem is the last); MiscInfo i_BuffId -> that buff for
// Buffinfo i_Time seconds per piece (added to a running one); i_ComboId -> the hero's special combo
// (Account.AddSpecialCombo; owned already -> 3001); i_BuyMoneyValue -> that amount of i_BuyMoneyKind
// (ItemDefine.e_MoneyType 0 gold, 1 diamonds, 2 powder, 3 essence) per piece; MiscInfo kind 4 type 2 (Hardcore
// Ticket) -> one ticket per piece. Hero-only rows (i_UseType) are refused for the other hero. The reply always
// carries NewItem (b_Empty 1 when no equipment was bought). Real-money rows are Shopinfo kind 2 (Misc) with MiscInfo
// i_BuyCurrency 5: the client sends those to InAppBillingManager (Shop_Item.GetBillingId), never to buyitem.
// Ads (rules): five a UTC day (Account.RemainAds); each has a 20-minute cooldown (1200 s, the shop's cooldown
// gauge); viewads gives one random AdRewardinfo buff and one hardcore ticket, viewdiaads 10 diamonds. An ad during
// its cooldown or past the day's count is refused (2010).
// Daily attendance (takecash, rule): once a UTC day (Account.DailyTakenDay, which inquirydaily reads); a 7-day cycle,
// day d gives 10 x d diamonds and day 7 also 1,000 powder.
// Daily packages (takebasicdaily / takeadvencedaily, rule): a paid receipt for "basicdaily" / "advancedaily"
// (Basedb Goodsinfo names) opens 30 days; each UTC day's take gives 10 (basic) or 30 (advanced) diamonds, 100 /
// 300 on the last day. Without days left the reply has i_Remain 0 and the client opens the money shop.
// iapandroid: no store can verify a receipt here, so every receipt is refused as unpaid (3012, the error the client
// shows for any failed packet). Only a test may set Shop.AcceptReceiptsForTest (internal, seen by Game.Tests); then the
// receipt's productId is the MiscInfo s_CashItemList (diamonds: i_BuyMoneyValue of i_BuyMoneyKind 1) or a package
// name, and each order (OderID / orderId, else the receipt text) is granted once.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;

namespace GameServer
{
	partial class Account
	{
		public string AdsDay;                   // UTC day RemainAds counts for
		public int DailyCount;                  // attendance rewards taken
		public Dictionary<string, int> PackageDays = new Dictionary<string, int>();         // package -> days left
		public Dictionary<string, string> PackageTakenDay = new Dictionary<string, string>();
		public HashSet<string> Receipts = new HashSet<string>();
	}

	static class Shop
	{
		// DBDefine / ItemHelper money codes of Itemdb and MiscInfo i_BuyCurrency
		const int CurGold = 1, CurPowder = 2, CurEssence = 3, CurDiamond = 4;
		const int AdsPerDay = 5;
		const long AdCoolMs = 1200 * 1000L;
		const int DiaAdReward = 10;
		const int Cash = 3, Powder = 1;             // AchieveDefine.e_RewardType
		const int PackageLength = 30;

		/// <summary>Set only by tests: when true, a receipt is taken as paid instead of refused.</summary>
		internal static bool AcceptReceiptsForTest;
		static readonly Dictionary<string, int[]> Packages = new Dictionary<string, int[]>
		{
			{ "basicdaily", new[] { 10, 100 } },      // diamonds a day, on the last day
			{ "advancedaily", new[] { 30, 300 } },
		};

		public static void Map(WebApplication app)
		{
			Packets.RouteAccount(app, "buyitem", BuyItem);
			Packets.RouteAccount(app, "viewads", ViewAds);
			Packets.RouteAccount(app, "viewdiaads", ViewDiaAds);
			Packets.RouteAccount(app, "takecash", TakeCash);
			Packets.RouteAccount(app, "takebasicdaily", (account, req) => TakePackage(account, req, "basicdaily"));
			Packets.RouteAccount(app, "takeadvencedaily", (account, req) => TakePackage(account, req, "advancedaily"));
			Packets.RouteAccount(app, "iapandroid", Iap);
			Packets.RouteAccount(app, "iaponestore", Iap);
		}

		static Dictionary<string, object> BuyItem(Account account, Request req)
		{
			Character character = account.GetCharacter(req.Str("s_charIndx"));
			Dictionary<string, object> shop = Tables.Row("Shopdb", "SELECT * FROM Shopinfo WHERE i_Index = $0", req.Int("i_buyidx"));
			if (character == null || shop == null)
				return Packets.Error(ErrorId.NotExistIndex);
			int useType = Tables.Int(shop, "i_UseType");
			if (useType != 0 && useType != character.HeroType)
				return Packets.Error(ErrorId.NotExistIndex);
			int count = Tables.Int(shop, "b_BuyMultyTime") != 0 ? Math.Max(1, Math.Min(99, req.Int("i_Count", 1))) : 1;

			bool equipment = Tables.Int(shop, "i_Kind") == 1;
			int itemIndex = Tables.Int(shop, "i_ItemIndex");
			Dictionary<string, object> row = equipment ? Tables.Item(itemIndex) : Tables.Row("Itemdb", "SELECT * FROM MiscInfo WHERE i_Index = $0", itemIndex);
			if (row == null)
				return Packets.Error(ErrorId.NotExistIndex);
			int comboId = equipment ? 0 : Tables.Int(row, "i_ComboId");
			if (comboId > 0 && account.HasSpecialCombo(character.Uid, comboId))
				return Packets.Error(ErrorId.AlreadyUnlock);

			long price = (long)Tables.Int(shop, "i_Price") * count;
			int refusal = Pay(account, Tables.Int(row, "i_BuyCurrency"), price);
			if (refusal != ErrorId.Succeed)
				return Packets.Error(refusal);

			Item bought = null;
			if (equipment)
			{
				for (int i = 0; i < count; ++i)
				{
					bought = account.NewItem(itemIndex, Tables.Int(row, "i_Grade") >= 2);
					character.Inventory.Add(bought);
				}
			}
			else
			{
				int buff = Tables.Int(row, "i_BuffId");
				if (buff > 0)
					AddBuff(account, buff, count);
				if (comboId > 0)
					account.AddSpecialCombo(character.Uid, comboId);
				Credit(account, Tables.Int(row, "i_BuyMoneyKind"), (long)Tables.Int(row, "i_BuyMoneyValue") * count);
				if (Tables.Int(row, "i_Kind") == 4 && Tables.Int(row, "i_Type") == 2)
					account.Ticket += count;
			}

			Dictionary<string, object> reply = Packets.Ok();
			reply["i_Gold"] = account.Gold;
			reply["i_Powder"] = account.Powder;
			reply["i_Essence"] = account.Essence;
			reply["i_Cash"] = account.Cash;
			reply["i_Ticket"] = account.Ticket;
			// Packet_BuyItem always reads NewItem (an error when absent) and b_Empty as an int: 0 = an item, 1 = none.
			Dictionary<string, object> obj = bought != null ? Login.EquipObj(bought) : new Dictionary<string, object>();
			obj["b_Empty"] = bought != null ? 0 : 1;
			reply["NewItem"] = obj;
			return reply;
		}

		/// <summary>Takes the price in the currency; the refusal code when the balance is short or it is real money.</summary>
		static int Pay(Account account, int currency, long price)
		{
			switch (currency)
			{
				case CurGold:
					if (account.Gold < price) return ErrorId.NotEnoughGold;
					account.Gold -= price;
					return ErrorId.Succeed;
				case CurPowder:
					if (account.Powder < price) return ErrorId.NotEnoughPowder;
					account.Powder -= (int)price;
					return ErrorId.Succeed;
				case CurEssence:
					if (account.Essence < price) return ErrorId.NotEnoughEssence;
					account.Essence -= (int)price;
					return ErrorId.Succeed;
				case CurDiamond:
					if (account.Cash < price) return ErrorId.NotEnoughCash;
					account.Cash -= (int)price;
					return ErrorId.Succeed;
			}
			return ErrorId.NotExistIndex;      // real money (5) or none: only a paid receipt grants it
		}

		/// <summary>Adds an amount of ItemDefine.e_MoneyType (0 gold, 1 diamonds, 2 powder, 3 essence).</summary>
		static void Credit(Account account, int moneyType, long amount)
		{
			if (amount <= 0)
				return;
			switch (moneyType)
			{
				case 0: account.Gold += amount; break;
				case 1: account.Cash += (int)amount; break;
				case 2: account.Powder += (int)amount; break;
				case 3: account.Essence += (int)amount; break;
			}
		}

		/// <summary>The buff for Buffinfo i_Time seconds per piece, added to the time left of a running one.</summary>
		static void AddBuff(Account account, int index, int count)
		{
			Dictionary<string, object> row = Tables.Row("Buffdb", "SELECT * FROM Buffinfo WHERE i_Index = $0", index);
			if (row == null)
				return;
			long now = Account.NowMs();
			long add = Tables.Int(row, "i_Time") * 1000L * count;
			Buff buff = account.ActiveBuffs().Find(b => b.Index == index);
			if (buff == null)
				account.Buffs.Add(new Buff { Index = index, EndMs = now + add });
			else
				buff.EndMs = Math.Max(buff.EndMs, now) + add;
		}

		// ---- ads ----

		/// <summary>Refills the day's ad count on a new UTC day.</summary>
		static void RefillAds(Account account)
		{
			string today = Account.Today();
			if (account.AdsDay != today)
			{
				account.AdsDay = today;
				account.RemainAds = AdsPerDay;
			}
		}

		static Dictionary<string, object> ViewAds(Account account, Request req)
		{
			RefillAds(account);
			long now = Account.NowMs();
			if (account.AdCoolMs > now || account.RemainAds <= 0)
				return Packets.Error(ErrorId.NotAbleRewardCash);
			account.RemainAds -= 1;
			account.AdCoolMs = now + AdCoolMs;

			List<Dictionary<string, object>> buffs = Tables.Rows("Basedb", "SELECT i_BuffId FROM AdRewardinfo ORDER BY i_BuffId");
			List<object> got = new List<object>();
			if (buffs.Count > 0)
			{
				int buff = Tables.Int(buffs[account.Rng.Next(buffs.Count)], "i_BuffId");
				AddBuff(account, buff, 1);
				got.Add(new Dictionary<string, object> { { "i_Index", buff } });
			}
			account.Ticket += 1;

			Dictionary<string, object> reply = Packets.Ok();
			reply["i_RemainAdsCount"] = account.RemainAds;
			reply["l_CoolTime"] = account.AdCoolMs;
			reply["i_Ticket"] = 1;      // tickets gained (AddHardCoreTicket)
			reply["list_GetBuffIndex"] = got;
			reply["list_ActiveBuff"] = Battle.BuffList(account);
			return reply;
		}

		static Dictionary<string, object> ViewDiaAds(Account account, Request req)
		{
			long now = Account.NowMs();
			if (account.DiaCoolMs > now)
				return Packets.Error(ErrorId.NotAbleRewardCash);
			account.DiaCoolMs = now + AdCoolMs;
			account.Cash += DiaAdReward;
			Dictionary<string, object> reply = Packets.Ok();
			reply["l_DiaCoolTime"] = account.DiaCoolMs;
			reply["list_Reward"] = new List<object> { Packets.Reward(Cash, DiaAdReward) };
			return reply;
		}

		// ---- daily rewards ----

		/// <summary>The attendance rewards of cycle day 1..7.</summary>
		static List<object> DailyRewards(int day)
		{
			List<object> list = new List<object> { Packets.Reward(Cash, 10 * day) };
			if (day == 7)
				list.Add(Packets.Reward(Powder, 1000));
			return list;
		}

		static Dictionary<string, object> TakeCash(Account account, Request req)
		{
			if (account.DailyTakenDay == Account.Today())
				return Packets.Error(ErrorId.NotAbleRewardCash);
			account.DailyTakenDay = Account.Today();
			account.DailyCount += 1;
			int day = (account.DailyCount - 1) % 7 + 1;
			foreach (Dictionary<string, object> reward in DailyRewards(day))
				account.CreditReward((int)reward["i_Type"], (int)reward["i_EA"]);
			List<object> week = new List<object>();
			for (int d = 1; d <= 7; ++d)
				week.Add(new Dictionary<string, object> { { "list_reward", DailyRewards(d) } });
			Dictionary<string, object> reply = Packets.Ok();
			reply["list_Daily"] = week;
			reply["i_Cash"] = account.Cash;
			reply["i_Powder"] = account.Powder;
			reply["i_Day"] = day;
			return reply;
		}

		/// <summary>Today's diamonds of a bought package (0 when taken today or none bought); i_Remain = days left.</summary>
		static Dictionary<string, object> TakePackage(Account account, Request req, string package)
		{
			int[] amounts = Packages[package];
			int left;
			account.PackageDays.TryGetValue(package, out left);
			string taken;
			account.PackageTakenDay.TryGetValue(package, out taken);
			int today = 0;
			if (left > 0 && taken != Account.Today())
			{
				today = left == 1 ? amounts[1] : amounts[0];
				left -= 1;
				account.PackageDays[package] = left;
				account.PackageTakenDay[package] = Account.Today();
				account.Cash += today;
			}
			List<object> days = new List<object>();
			for (int d = 1; d <= PackageLength; ++d)
				days.Add(Packets.Reward(Cash, d == PackageLength ? amounts[1] : amounts[0]));
			Dictionary<string, object> reply = Packets.Ok();
			reply["list_Daily"] = days;
			reply["i_Today"] = today;
			reply["i_Remain"] = left;
			return reply;
		}

		// ---- in-app purchase ----

		/// <summary>Refused as unpaid; a test-accepted receipt: diamonds of the product (i_AddCash) or a package's 30 days; each order once.</summary>
		static Dictionary<string, object> Iap(Account account, Request req)
		{
			string receipt = req.Str("s_Recipt");
			if (!AcceptReceiptsForTest || receipt == string.Empty)
				return Packets.Error(ErrorId.NotExistIndex);
			string product = null, order = null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(receipt))
				{
					JsonElement value;
					if (doc.RootElement.ValueKind == JsonValueKind.Object)
					{
						if (doc.RootElement.TryGetProperty("productId", out value) && value.ValueKind == JsonValueKind.String)
							product = value.GetString();
						if ((doc.RootElement.TryGetProperty("OderID", out value) || doc.RootElement.TryGetProperty("orderId", out value)) && value.ValueKind == JsonValueKind.String)
							order = value.GetString();
					}
				}
			}
			catch (JsonException)
			{
			}
			if (string.IsNullOrEmpty(product) || account.Receipts.Contains(order ?? receipt))
				return Packets.Error(ErrorId.NotExistIndex);

			int addCash = 0;
			if (Packages.ContainsKey(product))
			{
				int left;
				account.PackageDays.TryGetValue(product, out left);
				account.PackageDays[product] = left + PackageLength;
			}
			else
			{
				Dictionary<string, object> row = Tables.Row("Itemdb", "SELECT * FROM MiscInfo WHERE s_CashItemList = $0", product);
				if (row == null || Tables.Int(row, "i_BuyMoneyKind") != 1)
					return Packets.Error(ErrorId.NotExistIndex);
				addCash = Tables.Int(row, "i_BuyMoneyValue");
				account.Cash += addCash;
			}
			account.Receipts.Add(order ?? receipt);
			Dictionary<string, object> reply = Packets.Ok();
			reply["i_AddCash"] = addCash;
			return reply;
		}
	}
}
