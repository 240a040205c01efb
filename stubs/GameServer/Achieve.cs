// Part of the server stand-in (stubs/GameServer): achievements, passives and coupons. rewardachivements (claim a
// finished mission), the reciveachivement push (progress), passiveup (a passive's level-up), couponuse.
// Achievements: each chain of Achievementinfo has one active step; its count is Account.AchievementCount (monsters
// defeated, floor reached, duels won). A step is claimable when the count reaches i_MaxCount; the claim pays
// i_RewardType/i_RewardValue (AchieveDefine.e_RewardType) and moves the chain to i_NextIndex, or marks it complete
// (status 2) after the last step. Every reply to an account checks its active steps (Push.Append calls Progress)
// and pushes reciveachivement, on that same reply, for each whose count changed since the client was last told.
// Passives: the level-up costs powder and takes time by the client's own formula (PassiveSkill.Update, from
// PassiveBuffinfo); one level-up at a time per passive, the level rises when its time is over.
// Coupons (codes case-insensitive; each account may use a code once):
//   WELCOME   -> 10,000 gold and 100 powder
//   DIAMOND   -> 100 diamonds
//   ESSENCE   -> 50 essence and 50 powder
//   OLDEVENT  -> expired (8003)
//   anything else -> unknown (8001); a second use -> 8002.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;

namespace GameServer
{
	partial class Account
	{
		public Dictionary<int, int> AchievePushed = new Dictionary<int, int>();   // active step -> count last told
		public HashSet<string> UsedCoupons = new HashSet<string>();

		/// <summary>Credits one reward of AchieveDefine.e_RewardType (0 gold, 1 powder, 2 essence, 3 diamonds, 4 hardcore ticket).</summary>
		public void CreditReward(int type, int amount)
		{
			switch (type)
			{
				case 0: Gold += amount; break;
				case 1: Powder += amount; break;
				case 2: Essence += amount; break;
				case 3: Cash += amount; break;
				case 4: Ticket += amount; break;
			}
		}
	}

	static class Achieve
	{
		const int Complete = 2;     // AchievementStatusInfo.Status: the chain's last step was claimed

		class Coupon
		{
			public string Code;
			public int[] Rewards;       // pairs: type, amount
			public DateTime Expires;
		}

		static readonly Coupon[] Coupons =
		{
			new Coupon { Code = "WELCOME", Rewards = new[] { 0, 10000, 1, 100 }, Expires = DateTime.MaxValue },
			new Coupon { Code = "DIAMOND", Rewards = new[] { 3, 100 }, Expires = DateTime.MaxValue },
			new Coupon { Code = "ESSENCE", Rewards = new[] { 2, 50, 1, 50 }, Expires = DateTime.MaxValue },
			new Coupon { Code = "OLDEVENT", Rewards = new[] { 0, 50000 }, Expires = new DateTime(2017, 1, 1, 0, 0, 0, DateTimeKind.Utc) },
		};

		public static void Map(WebApplication app)
		{
			Packets.RouteAccount(app, "rewardachivements", RewardAchievement);
			Packets.RouteAccount(app, "passiveup", PassiveUp);
			Packets.RouteAccount(app, "couponuse", CouponUse);
		}

		/// <summary>Claims the finished active step i_Index: its reward, and the chain's next step (or the same step, complete).</summary>
		static Dictionary<string, object> RewardAchievement(Account account, Request req)
		{
			int index = req.Int("i_Index");
			Dictionary<string, object> row = Tables.Achievement(index);
			AchievementStep step = account.Achievements.Find(s => s.Index == index);
			if (row == null)
				return Packets.Error(ErrorId.InvalidateAchivementIndex);
			if (step == null || step.Status == Complete)
				return Packets.Error(ErrorId.AlreadyRewardAchivment);     // an earlier step of a chain, or the finished last one
			int max = Tables.Int(row, "i_MaxCount");
			int count = account.AchievementCount(index);
			if (count < max)
				return Packets.Error(ErrorId.NotAbleRewardAchivment);

			int type = Tables.Int(row, "i_RewardType");
			int amount = Tables.Int(row, "i_RewardValue");
			account.CreditReward(type, amount);

			Dictionary<string, object> next = Tables.Achievement(Tables.Int(row, "i_NextIndex"));
			if (next != null)
			{
				step.Index = Tables.Int(next, "i_Index");
				max = Tables.Int(next, "i_MaxCount");
			}
			else
				step.Status = Complete;
			int current = Math.Min(count, max);
			account.AchievePushed[step.Index] = current;

			Dictionary<string, object> reply = Packets.Ok();
			reply["list_reward"] = new List<object> { Packets.Reward(type, amount) };
			reply["sub_Next"] = new Dictionary<string, object>
			{
				{ "i_Index", step.Index },
				{ "i_Current", current },
				{ "i_Max", max },
				{ "i_Status", step.Status },
			};
			return reply;
		}

		/// <summary>Called with every reply to the account (under Account.Gate): queues reciveachivement for each ongoing
		/// step whose count changed since the client was last told. A step not told yet is only noted (the client gets it
		/// from inquiryachivements or the claim).</summary>
		public static void Progress(Account account)
		{
			foreach (AchievementStep step in account.Achievements)
			{
				if (step.Status == Complete)
					continue;
				Dictionary<string, object> row = Tables.Achievement(step.Index);
				if (row == null)
					continue;
				int max = Tables.Int(row, "i_MaxCount");
				int current = Math.Min(account.AchievementCount(step.Index), max);
				int told;
				bool seen = account.AchievePushed.TryGetValue(step.Index, out told);
				account.AchievePushed[step.Index] = current;
				if (!seen || told == current)
					continue;
				Push.Send(account, "reciveachivement", new Dictionary<string, object>
				{
					{ "i_Index", step.Index },
					{ "i_Current", current },
					{ "i_Max", max },
				});
			}
		}

		/// <summary>Starts one level of a passive: the client's cost in powder and time (PassiveSkill.Update) for its level.</summary>
		static Dictionary<string, object> PassiveUp(Account account, Request req)
		{
			Character character = account.GetCharacter(req.Str("s_charIdx"));
			int kind = req.Int("i_Kind");
			Passive passive;
			Dictionary<string, object> row = Tables.Row("Buffdb", "SELECT * FROM PassiveBuffinfo WHERE i_PassiveKind = $0", kind);
			if (character == null || row == null || !character.Passives.TryGetValue(kind, out passive))
				return Packets.Error(ErrorId.NotExistIndex);

			long now = Account.NowMs();
			passive.Settle(now);
			if (passive.EndMs != 0)
				return Packets.Error(ErrorId.RemainTimeCombo);
			if (passive.Level >= Tables.Int(row, "i_MaxLevel"))
				return Packets.Error(ErrorId.AlreadyUnlock);

			float level = passive.Level;
			float costCurve = MathF.Pow(Tables.Float(row, "f_CostIncreaseVar0") * level, 2) + Tables.Float(row, "f_CostIncreaseVar1") * level + Tables.Float(row, "f_CostIncreaseVar2");
			int cost = (int)MathF.Floor(Tables.Float(row, "f_CostBase") + MathF.Pow(costCurve, Tables.Float(row, "f_CostIncreaseTrial")));
			float timeCurve = MathF.Pow(Tables.Float(row, "f_TimeIncreaseVar0") * level, 2) + Tables.Float(row, "f_TimeIncreaseVar1") * level + Tables.Float(row, "f_TimeIncreaseVar2");
			float seconds = Tables.Float(row, "f_TimeBase") + MathF.Min(MathF.Pow(timeCurve, Tables.Float(row, "f_TimeIncreaseTrial")), Tables.Float(row, "f_TimeMax"));
			if (account.Powder < cost)
				return Packets.Error(ErrorId.NotEnoughPowder);

			account.Powder -= cost;
			passive.EndMs = now + (long)(seconds * 1000f);
			Dictionary<string, object> reply = Packets.Ok();
			reply["i_Powder"] = (long)account.Powder;
			reply["iLevel"] = passive.Level + 1;
			reply["lCompleteTime"] = passive.EndMs;
			return reply;
		}

		/// <summary>A coupon code from the list at the top: its rewards once per account; unknown 8001, used 8002, expired 8003.</summary>
		static Dictionary<string, object> CouponUse(Account account, Request req)
		{
			string code = req.Str("s_Coupon").Trim().ToUpperInvariant();
			Coupon coupon = Array.Find(Coupons, c => c.Code == code);
			if (coupon == null)
				return Packets.Error(ErrorId.Coupon_NotFindCode);
			if (account.UsedCoupons.Contains(code))
				return Packets.Error(ErrorId.Coupon_Already_Use);
			if (coupon.Expires <= DateTime.UtcNow)
				return Packets.Error(ErrorId.Coupon_OldVer);

			account.UsedCoupons.Add(code);
			List<object> rewards = new List<object>();
			for (int i = 0; i + 1 < coupon.Rewards.Length; i += 2)
			{
				account.CreditReward(coupon.Rewards[i], coupon.Rewards[i + 1]);
				rewards.Add(Packets.Reward(coupon.Rewards[i], coupon.Rewards[i + 1]));
			}
			Dictionary<string, object> reply = Packets.Ok();
			reply["list_CouponUse"] = rewards;
			return reply;
		}
	}
}
