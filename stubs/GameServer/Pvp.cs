// Part of the server stand-in (stubs/GameServer): the duels. openpvp, pvpsearch, pvpstart, pvpend, pvpranking1,
// battlelogs, rewardseason. Rules (the amounts come from Pvpdb or these simple rules):
// - League: the account's points (0 at start) fall in a Tierinfo range; i_Index % 10 is the league.
// - Search: costs i_SearchingGoldBase x the league's i_SearchingGold<League> gold (the price Panel_Pvp shows) and
//   drops the searcher's shield. The opponent is another account with a nickname and no shield up, nearest in
//   points; when there is none, one of the sparring accounts the server keeps for the purpose (Sparring1-3, made
//   on first need, listed in the ranking, never shielded).
// - Offer, fixed at the search: pillage = 5% of the opponent's gold and powder; base reward = 2 x the search price
//   in gold and 10 x (league + 1) powder.
// - Result: a reported loss loses. A reported win with the opponent's HP at 0 is three stars; at the time limit
//   (the client reports every time-out as a win) the opponent's HP left decides: under 25% two stars, under 50%
//   one star, else a loss. Points: +10 per star on a win, -10 on a loss (never below 0); the opponent -10 when
//   beaten, +10 when it held. A win pays the pillage (taken from the opponent) and the base reward; a beaten
//   opponent (not a sparring one) gets a one-hour shield. Both sides get a battle log (15 kept).
// - Season: a week from Monday 00:00 UTC; s_SeasonEnd is its end as "yyyy-MM-dd-HH". The season reward is a piece
//   of equipment for the hero the client names (s_CharIdx), of a grade up to the league held + 1, put in its bag as
//   new; the reply names its item kind (Packet_PvpSeasonReward plays the inventory effect of that kind). It is
//   claimable once per season after a duel in it: a second claim gets 6011 (AlreadyRewardAchivment), a claim before
//   any duel 2010 (NotAbleRewardCash).
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.AspNetCore.Builder;

namespace GameServer
{
	/// <summary>A searched opponent and what the duel offers.</summary>
	class PvpMatch
	{
		public string TargetUuid;
		public string CharUid;
		public long PillageGold;
		public int PillagePowder, BaseGold, BasePowder;
		public bool Started;
	}

	/// <summary>One line of the battle log, from its owner's side.</summary>
	class PvpLog
	{
		public string NickName;
		public int Index, Point, GetPoint, Rank;
		public long Gold;
		public int Powder;
		public bool Win;
		public long TimeMs;
	}

	partial class Account
	{
		public int PvpPoint;
		public int PvpSlot;             // character slot used in duels
		public bool IsSparring;         // kept by the server as an opponent
		public PvpMatch PvpMatch;
		public List<PvpLog> PvpLogs = new List<PvpLog>();
		public int PvpLogsSent;         // logs already sent to the client since its last full request
		public string SeasonPlayed, SeasonClaimed;
	}

	static class Pvp
	{
		const int MaxLogs = 15;         // MyPvpInfo.AddHistory keeps 15
		const int MaxRanking = 100;
		const long ShieldMs = 60 * 60 * 1000;
		static readonly int[] SparringPoints = { 0, 1200, 2500 };

		public static void Map(WebApplication app)
		{
			Packets.RouteAccount(app, "openpvp", Open);
			Packets.RouteAccount(app, "pvpsearch", Search);
			Packets.RouteAccount(app, "pvpstart", Start);
			Packets.RouteAccount(app, "pvpend", End);
			Packets.RouteAccount(app, "pvpranking1", Ranking);
			Packets.RouteAccount(app, "battlelogs", BattleLogs);
			Packets.RouteAccount(app, "rewardseason", SeasonReward);
		}

		static Dictionary<string, object> Open(Account account, Request req)
		{
			Dictionary<string, object> reply = Packets.Ok();
			reply["i_Rank"] = account.League;
			reply["i_MyRanking"] = RankOf(account);
			reply["i_PVPCharacterSlot"] = account.PvpSlot;
			reply["i_Point"] = account.PvpPoint;
			reply["i_Reward"] = CanClaimSeason(account) ? 1 : 0;
			reply["s_SeasonEnd"] = SeasonStart().AddDays(7).ToString("yyyy-MM-dd-HH", CultureInfo.InvariantCulture);
			return reply;
		}

		static Dictionary<string, object> Search(Account account, Request req)
		{
			Character mine = account.GetCharacter(req.Str("s_charIndx"));
			if (mine == null)
				return Packets.Error(ErrorId.NotExistIndex);
			int price = SearchPrice(account.League);
			if (account.Gold < price)
				return Packets.Error(ErrorId.NotEnoughGold);

			Account target = FindOpponent(account);
			Character hero = PvpHero(target);
			account.Gold -= price;
			account.ShieldMs = 0;
			account.PvpSlot = account.Characters.IndexOf(mine);
			account.PvpMatch = new PvpMatch
			{
				TargetUuid = target.Uuid,
				CharUid = mine.Uid,
				PillageGold = target.Gold * 5 / 100,
				PillagePowder = target.Powder * 5 / 100,
				BaseGold = price * 2,
				BasePowder = 10 * (account.League + 1),
			};

			List<object> passives = new List<object>();
			foreach (KeyValuePair<int, Passive> pair in hero.Passives)
				passives.Add(new Dictionary<string, object> { { "iKind", pair.Key }, { "iLevel", pair.Value.Level } });

			Dictionary<string, object> reply = Packets.Ok();
			reply["i_MoneyGold"] = account.Gold;
			reply["s_TargetUID"] = target.Uuid;
			reply["s_Name"] = target.NickName;
			reply["i_Point"] = target.PvpPoint;
			reply["i_Rank"] = target.League;
			reply["i_PillageGold"] = account.PvpMatch.PillageGold;
			reply["i_PillagePowder"] = account.PvpMatch.PillagePowder;
			reply["i_BaseRewardGold"] = account.PvpMatch.BaseGold;
			reply["i_BaseRewardPowder"] = account.PvpMatch.BasePowder;
			reply["i_Index"] = hero.TableIdx;
			reply["i_Level"] = hero.Level;
			reply["list_Equipments"] = Login.Equipments(hero);
			reply["list_ComboList"] = Login.ComboList(hero);
			reply["list_ComboBox"] = Login.ComboBox(target.PvpComboSlots, true);
			reply["list_Passive"] = passives;
			return reply;
		}

		/// <summary>Starts the duel against the searched opponent (an empty request, sent without a target, is refused).</summary>
		static Dictionary<string, object> Start(Account account, Request req)
		{
			if (account.PvpMatch == null || account.PvpMatch.TargetUuid != req.Str("s_TUID"))
				return Packets.Error(ErrorId.NotExistIndex);
			Character mine = account.GetCharacter(req.Str("s_charIndx"));
			if (mine == null || Account.Find(account.PvpMatch.TargetUuid) == null)
				return Packets.Error(ErrorId.NotExistIndex);
			account.PvpMatch.CharUid = mine.Uid;
			account.PvpSlot = account.Characters.IndexOf(mine);
			account.PvpMatch.Started = true;
			return Packets.Ok();
		}

		static Dictionary<string, object> End(Account account, Request req)
		{
			if (account.PvpMatch == null || !account.PvpMatch.Started || account.PvpMatch.TargetUuid != req.Str("s_TUID"))
				return Packets.Error(ErrorId.NotExistIndex);
			PvpMatch match = account.PvpMatch;
			account.PvpMatch = null;
			Account target = Account.Find(match.TargetUuid);
			if (target == null)
				return Packets.Error(ErrorId.NotExistIndex);

			// PvpDefine.e_PvpResult: 0 lose, 1-3 a win with one to three stars.
			int stars = 0;
			double hpLeft = 1.0;
			if (req.Has("f_targetHP"))
				double.TryParse(req.Str("f_targetHP"), NumberStyles.Float, CultureInfo.InvariantCulture, out hpLeft);
			if (req.Bool("b_Win"))
			{
				if (hpLeft <= 0.0) stars = 3;
				else if (hpLeft < 0.25) stars = 2;
				else if (hpLeft < 0.5) stars = 1;
			}
			bool win = stars > 0;

			int point = win ? 10 * stars : -Math.Min(10, account.PvpPoint);
			int targetPoint = win ? -Math.Min(10, target.PvpPoint) : 10;
			long gold = 0;
			int powder = 0;
			if (win)
			{
				long pillageGold = Math.Min(match.PillageGold, target.Gold);
				int pillagePowder = Math.Min(match.PillagePowder, target.Powder);
				target.Gold -= pillageGold;
				target.Powder -= pillagePowder;
				gold = pillageGold + match.BaseGold;
				powder = pillagePowder + match.BasePowder;
				account.Gold += gold;
				account.Powder += powder;
				account.PvpWins++;
				if (!target.IsSparring)
					target.ShieldMs = Account.NowMs() + ShieldMs;
				Log(target, account, targetPoint, -pillageGold, -pillagePowder, false);
			}
			else
				Log(target, account, targetPoint, 0, 0, true);
			account.PvpPoint += point;
			target.PvpPoint += targetPoint;
			account.League = LeagueOf(account.PvpPoint);
			target.League = LeagueOf(target.PvpPoint);
			account.SeasonPlayed = SeasonId();
			Log(account, target, point, gold, powder, win);
			FixLog(target, account);

			Dictionary<string, object> reply = Login.ComboBox(account.PvpComboSlots, true);
			reply["i_getStar"] = stars;
			reply["i_Point"] = point;
			reply["i_MoneyGold"] = gold;
			reply["i_MoneyPowder"] = powder;
			return reply;
		}

		/// <summary>The accounts with a nickname in the league asked for, by points.</summary>
		static Dictionary<string, object> Ranking(Account account, Request req)
		{
			int league = Math.Max(0, Math.Min(6, req.Int("i_Rank")));
			List<Account> ranked = Ranked(league);
			List<object> list = new List<object>();
			for (int i = 0; i < ranked.Count && i < MaxRanking; ++i)
				list.Add(new Dictionary<string, object>
				{
					{ "iRanking", i + 1 },
					{ "iPoint", ranked[i].PvpPoint },
					{ "strNickName", ranked[i].NickName },
				});
			Dictionary<string, object> reply = Packets.Ok();
			reply["i_Rank"] = league;
			reply["list_UserRanking"] = list;
			return reply;
		}

		/// <summary>i_Option 0 (the client has no history): the whole log; 1: only the lines it has not been sent yet.</summary>
		static Dictionary<string, object> BattleLogs(Account account, Request req)
		{
			int from = req.Int("i_Option") == 0 ? 0 : Math.Min(account.PvpLogsSent, account.PvpLogs.Count);
			List<object> list = new List<object>();
			for (int i = from; i < account.PvpLogs.Count; ++i)
			{
				PvpLog log = account.PvpLogs[i];
				list.Add(new Dictionary<string, object>
				{
					{ "strNickName", log.NickName },
					{ "iIndex", log.Index },
					{ "iPoint", log.Point },
					{ "iGetPoint", log.GetPoint },
					{ "iGetGold", log.Gold },
					{ "iGetPowder", log.Powder },
					{ "iRank", log.Rank },
					{ "iWin", log.Win ? 1 : 0 },
					{ "lTime", log.TimeMs },
				});
			}
			account.PvpLogsSent = account.PvpLogs.Count;
			Dictionary<string, object> reply = Packets.Ok();
			reply["list_Logs"] = list;
			return reply;
		}

		static Dictionary<string, object> SeasonReward(Account account, Request req)
		{
			if (account.SeasonClaimed == SeasonId())
				return Packets.Error(ErrorId.AlreadyRewardAchivment);
			if (!CanClaimSeason(account))
				return Packets.Error(ErrorId.NotAbleRewardCash);
			Character hero = account.GetCharacter(req.Str("s_CharIdx")) ?? PvpHero(account);
			List<Dictionary<string, object>> rows = Tables.DropItems(hero.TableIdx);
			List<Dictionary<string, object>> fit = rows.FindAll(r => Tables.Int(r, "i_Grade") <= account.League + 1);
			Item item = account.GiveRandomItem(hero, fit.Count > 0 ? fit : rows);
			if (item == null)
				return Packets.Error(ErrorId.NotExistIndex);
			account.SeasonClaimed = SeasonId();
			Dictionary<string, object> reply = Packets.Ok();
			reply["list_Reward"] = new List<object> { Packets.Reward(item.Kind, 1) };
			return reply;
		}

		// ---- rules ----

		/// <summary>The search price: i_SearchingGoldBase x the league's multiplier (Panel_Pvp.SetInfo).</summary>
		static int SearchPrice(int league)
		{
			string[] columns = { "Beginner", "Apprentice", "Veteran", "Chief", "Expert", "Master", "GrandMaster" };
			Dictionary<string, object> row = Tables.Row("Pvpdb", "SELECT * FROM Pvpinfo LIMIT 1");
			if (row == null)
				return 0;
			return Tables.Int(row, "i_SearchingGoldBase") * Tables.Int(row, "i_SearchingGold" + columns[Math.Max(0, Math.Min(6, league))]);
		}

		static int LeagueOf(int point)
		{
			Dictionary<string, object> row = Tables.Row("Pvpdb", "SELECT i_Index FROM Tierinfo WHERE i_TierRangeMin <= $0 AND $0 <= i_TierRangeMax ORDER BY i_Index LIMIT 1", point);
			return row == null ? 0 : Tables.Int(row, "i_Index") % 10;
		}

		static List<Account> Ranked(int league)
		{
			List<Account> ranked = Account.EnumerateAll().FindAll(a => a.NickName != string.Empty && a.League == league);
			ranked.Sort((a, b) => a.PvpPoint != b.PvpPoint ? b.PvpPoint.CompareTo(a.PvpPoint) : string.CompareOrdinal(a.NickName, b.NickName));
			return ranked;
		}

		/// <summary>The account's place in its league's ranking (1 = first), 0 without a nickname.</summary>
		static int RankOf(Account account)
		{
			return Ranked(account.League).IndexOf(account) + 1;
		}

		/// <summary>Another account with a nickname and no shield, nearest in points; else a sparring account.</summary>
		static Account FindOpponent(Account account)
		{
			long now = Account.NowMs();
			List<Account> others = Account.EnumerateAll().FindAll(a => a != account && !a.IsSparring && a.NickName != string.Empty
				&& a.ShieldMs <= now && a.Characters.Count > 0);
			if (others.Count == 0)
				others = Sparring();
			int nearest = int.MaxValue;
			foreach (Account other in others)
				nearest = Math.Min(nearest, Math.Abs(other.PvpPoint - account.PvpPoint));
			others.RemoveAll(a => Math.Abs(a.PvpPoint - account.PvpPoint) != nearest);
			return others[account.Rng.Next(others.Count)];
		}

		/// <summary>The sparring accounts, made the first time they are needed.</summary>
		static List<Account> Sparring()
		{
			List<Account> sparring = Account.EnumerateAll().FindAll(a => a.IsSparring);
			for (int i = sparring.Count; i < SparringPoints.Length; ++i)
			{
				Account bot = Account.Create(null);
				bot.IsSparring = true;
				bot.NickName = "Sparring" + (i + 1);
				bot.PvpPoint = SparringPoints[i];
				bot.League = LeagueOf(bot.PvpPoint);
				bot.Gold = 10000;
				bot.Powder = 100;
				sparring.Add(bot);
			}
			return sparring;
		}

		static Character PvpHero(Account account)
		{
			int slot = account.PvpSlot >= 0 && account.PvpSlot < account.Characters.Count ? account.PvpSlot : 0;
			return account.Characters[slot];
		}

		static void Log(Account owner, Account opponent, int point, long gold, int powder, bool win)
		{
			owner.PvpLogs.Add(new PvpLog
			{
				NickName = opponent.NickName,
				Index = PvpHero(opponent).TableIdx,
				GetPoint = point,
				Gold = gold,
				Powder = powder,
				Win = win,
				TimeMs = Account.NowMs(),
			});
			FixLog(owner, opponent);
			if (owner.PvpLogs.Count > MaxLogs)
			{
				owner.PvpLogs.RemoveAt(0);
				owner.PvpLogsSent = Math.Max(0, owner.PvpLogsSent - 1);
			}
		}

		/// <summary>The newest log line shows the opponent's points and league after the duel.</summary>
		static void FixLog(Account owner, Account opponent)
		{
			PvpLog last = owner.PvpLogs[owner.PvpLogs.Count - 1];
			last.Point = opponent.PvpPoint;
			last.Rank = opponent.League;
		}

		static DateTime SeasonStart()
		{
			DateTime today = DateTime.UtcNow.Date;
			return today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
		}

		static string SeasonId()
		{
			return SeasonStart().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		static bool CanClaimSeason(Account account)
		{
			string season = SeasonId();
			return account.SeasonPlayed == season && account.SeasonClaimed != season;
		}
	}
}
