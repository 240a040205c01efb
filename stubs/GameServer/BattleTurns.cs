// Part of the server stand-in (stubs/GameServer): the battle's other turns. stagecontinue (revive for cash),
// stagefail (fall back), rebirth (timeleap), setcharacter (hero switch), starthard / hardstage (hardcore run;
// endhard is in Login.cs).
// Rules, from the client and its tables:
// - stagecontinue: costs Continueinfo.i_RequireCash of the stage's zone (Helper.ConvertZoneFromStage), as Panel_Rebirth shows it.
// - stagefail: the account falls back one stage (not below 1).
// - rebirth: allowed past Rebirthinfo.i_RebirthStage, to a lower stage; gold and powder are Panel_Timeleap's preview
//   formula (mobglodinfo 520000100) from the current stage to the target; b_strength pays RebirthRewardinfo row 2's
//   i_MoneyValue in cash (what Packet_Rebirth takes locally) for f_RewardMultiply; b_ads adds the row's f_AdRewardBonus.
//   The combo slot rates go back to their defaults; the first timeleap opens the second hero's slot.
// - setcharacter: to an open slot (the 60 s cooldown between switches is the client's own, on the game's clock).
// - starthard: hero of slot 0 at level 5 or more (Menu_UI.SetEnableHardCore) and one ticket; the run starts one
//   stage below the best (Packet_HardCore_StartMode). hardstage: gold a roll in [i_mobgoldmin, i_mobgoldmax] x stage,
//   powder f_RewardPowderVar0 x stage (at least 1), both added to the account (Battle.StageGold / StagePowder).
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;

namespace GameServer
{
	static class BattleTurns
	{
		const int HardCoreLevel = 5;        // Menu_UI.SetEnableHardCore
		const int TimeleapRow = 520000100;  // Panel_Timeleap.SetRewarInfo: GetMobGoldInfo(520000100)

		public static void Map(WebApplication app)
		{
			Packets.RouteAccount(app, "stagecontinue", StageContinue);
			Packets.RouteAccount(app, "stagefail", StageFail);
			Packets.RouteAccount(app, "rebirth", Rebirth);
			Packets.RouteAccount(app, "setcharacter", SetCharacter);
			Packets.RouteAccount(app, "starthard", StartHard);
			Packets.RouteAccount(app, "hardstage", HardStage);
		}

		static Dictionary<string, object> StageContinue(Account account, Request req)
		{
			int zone = (account.Stage - 1) % 5 + 1;
			Dictionary<string, object> row = Tables.Row("Basedb", "SELECT * FROM Continueinfo WHERE i_Index = $0", zone);
			int cost = row == null ? 0 : Tables.Int(row, "i_RequireCash");
			if (account.Cash < cost)
				return Packets.Error(ErrorId.NotEnoughCash);
			account.Cash -= cost;
			Dictionary<string, object> reply = Packets.Ok();
			reply["i_Cash"] = account.Cash;
			return reply;
		}

		static Dictionary<string, object> StageFail(Account account, Request req)
		{
			account.Stage = Math.Max(1, account.Stage - 1);
			Dictionary<string, object> reply = Packets.Ok();
			reply["i_Stage"] = account.Stage;
			return reply;
		}

		static Dictionary<string, object> Rebirth(Account account, Request req)
		{
			Dictionary<string, object> rule = Tables.Row("Basedb", "SELECT * FROM Rebirthinfo WHERE i_RebirthIndex = 1");
			int target = req.Int("i_stage");
			if (rule != null && account.Stage <= Tables.Int(rule, "i_RebirthStage"))
				return Packets.Error(ErrorId.LowLevel);
			if (target < 1 || target >= account.Stage)
				return Packets.Error(ErrorId.NotExistIndex);

			bool strength = req.Bool("b_strength");
			Dictionary<string, object> reward = Tables.Row("Basedb", "SELECT * FROM RebirthRewardinfo WHERE i_Index = $0", strength ? 2 : 1);
			if (strength && reward != null)
			{
				int cost = Tables.Int(reward, "i_MoneyValue");
				if (account.Cash < cost)
					return Packets.Error(ErrorId.NotEnoughCash);
				account.Cash -= cost;
			}

			long gold;
			int powder;
			TimeleapReward(account.Stage, target, out gold, out powder);
			double multiply = 1.0;
			if (strength && reward != null)
				multiply *= Tables.Float(reward, "f_RewardMultiply");
			if (req.Bool("b_ads") && reward != null)
				multiply *= 1.0 + Tables.Float(reward, "f_AdRewardBonus");
			gold = (long)(gold * multiply);
			powder = (int)(powder * multiply);

			account.Gold += gold;
			account.Powder += powder;
			account.Timeleap += 1;
			account.Stage = target;
			if (account.Unlock == 0 && account.Characters.Count > 1)
				account.Unlock = 1;
			for (int i = 0; i < account.ComboSlots.Length; ++i)
				account.ComboSlots[i].Rate = Tables.DefaultComboRate(i);

			Dictionary<string, object> reply = Packets.Ok();
			foreach (KeyValuePair<string, object> pair in Login.ComboBox(account.ComboSlots, false))
				reply[pair.Key] = pair.Value;
			reply["i_timeleap"] = account.Timeleap;
			reply["i_stage"] = account.Stage;
			reply["i_GetGold"] = gold;
			reply["i_GetPowder"] = powder;
			return reply;
		}

		/// <summary>Panel_Timeleap.SetRewarInfo's preview, from the current stage to the target stage.</summary>
		static void TimeleapReward(int current, int target, out long gold, out int powder)
		{
			gold = 0;
			powder = 0;
			Dictionary<string, object> m = Tables.Row("mobgoldvardb", "SELECT * FROM mobglodinfo WHERE i_index = $0", TimeleapRow);
			if (m == null)
				return;
			float curLevel = current;
			float beginLevel = target;
			decimal rateA0 = (decimal)(float)Math.Pow(curLevel, 2);
			decimal rateA1 = (decimal)(float)Math.Pow(beginLevel, 2);
			decimal rateB = (decimal)Tables.Float(m, "f_RewardGoldVar0") * ((decimal)(float)Math.Pow(curLevel, 3) - (decimal)(float)Math.Pow(beginLevel, 3));
			decimal value = (decimal)Tables.Float(m, "f_RewardGoldVar1") * (rateA0 - rateA1);
			value += (decimal)(Tables.Float(m, "f_RewardGoldVar2") * (curLevel - beginLevel));
			value += rateB + (decimal)Tables.Float(m, "f_RewardGoldVar3");
			gold = (long)Math.Round(value, MidpointRounding.AwayFromZero);   // the preview prints it as "#,##0"

			int min = Tables.Int(m, "i_mobgoldmin");
			int max = Tables.Int(m, "i_mobgoldmax");
			powder = (int)((curLevel * (curLevel + 1) * min + (curLevel + 2) * (curLevel + 3) * max / 2f * (curLevel - beginLevel))
				/ (float)Math.Pow(curLevel, Tables.Float(m, "f_RewardPowderVar0")) / Tables.Float(m, "f_RewardPowderVar1"));
		}

		static Dictionary<string, object> SetCharacter(Account account, Request req)
		{
			int slot = req.Int("i_Slot", -1);
			if (slot < 0 || slot > account.Unlock || slot >= account.Characters.Count)
				return Packets.Error(ErrorId.NotExistIndex);
			// The 60 s between switches is the client's own, on the game's clock; the server does not count it.
			account.CurrentSlot = slot;
			return Packets.Ok();
		}

		static Dictionary<string, object> StartHard(Account account, Request req)
		{
			if (account.Characters.Count == 0 || account.Characters[0].Level < HardCoreLevel)
				return Packets.Error(ErrorId.LowLevel);
			if (account.Ticket <= 0)
				return Packets.Error(ErrorId.NotExistIndex);
			account.Ticket -= 1;
			account.HardCurrent = Math.Max(1, account.HardMax - 1);

			Dictionary<string, object> reply = Packets.Ok();
			reply["i_MaxHard"] = account.HardMax;
			reply["i_TotalKill"] = account.HardKill;
			reply["i_Ticket"] = account.Ticket;
			return reply;
		}

		/// <summary>A cleared hardcore stage: the run moves on one stage; i_Level is the stage the client cleared
		/// (the server's own run stage is used when they differ).</summary>
		static Dictionary<string, object> HardStage(Account account, Request req)
		{
			if (account.HardCurrent == 0)
				return Packets.Error(ErrorId.NotExistIndex);
			int stage = account.HardCurrent;

			long gold = Battle.StageGold(account, stage);
			int powder = Battle.StagePowder(stage);
			account.Gold += gold;
			account.Powder += powder;
			account.HardKill += 1;
			account.HardCurrent = stage + 1;

			Dictionary<string, object> reply = Packets.Ok();
			reply["i_GetGold"] = gold;
			reply["i_GetPowder"] = powder;
			return reply;
		}
	}
}
