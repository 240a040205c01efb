// Part of the server stand-in (stubs/GameServer): the auto battle's packets. buffstatus (server clock, ad
// cooldowns, shield, active buffs) and getcharexp (stage clear: exp and level, gold, powder, ticket and item
// drops, next stage).
// Stage clear rule, from the tables: the cleared stage's monster tier is found as the client finds it
// (BattleMap.SetSpawnMonster: scene boss / boss / middle boss when the stage is a multiple of the spawn
// levels of its map's MonsterSpawninfo row); exp = f_Mobexpvar x stage x (tier + 1); gold = a roll in
// [i_mobgoldmin, i_mobgoldmax] x stage plus the tier's i_RewardGold*; bosses add powder
// (f_RewardPowderVar0 x stage x tier, at least 1); a scene boss adds a hardcore ticket; an item drops from
// the hero's Itemdb rows with chance 3% / 10% / 30% / 100% by tier. Levels follow the client's exp curve.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;

namespace GameServer
{
	static class Battle
	{
		// DBDefine.e_EconomyType
		const int Gold = 0, Powder = 1, Ticket = 4;
		static readonly int[] DropChance = { 3, 10, 30, 100 };     // percent, by tier (normal, middle boss, boss, scene boss)

		public static void Map(WebApplication app)
		{
			Packets.RouteAccount(app, "buffstatus", BuffStatus);
			Packets.RouteAccount(app, "getcharexp", GetCharExp);
		}

		static Dictionary<string, object> BuffStatus(Account account, Request req)
		{
			Dictionary<string, object> reply = Packets.Ok();
			reply["l_Time"] = Account.NowMs();
			reply["l_CoolTime"] = account.AdCoolMs;
			reply["l_DiaCoolTime"] = account.DiaCoolMs;
			reply["l_ShieldTime"] = account.ShieldMs;
			reply["list_ActiveBuff"] = BuffList(account);
			return reply;
		}

		/// <summary>list_ActiveBuff: the account's running buffs with their end times.</summary>
		internal static List<object> BuffList(Account account)
		{
			List<object> buffs = new List<object>();
			foreach (Buff buff in account.ActiveBuffs())
				buffs.Add(new Dictionary<string, object> { { "i_Index", buff.Index }, { "l_Time", buff.EndMs } });
			return buffs;
		}

		/// <summary>Stage clear of the current hero. i_GainExp carries the client's stage; the server's own stage
		/// is used when it is missing or beyond the furthest stage reached.</summary>
		static Dictionary<string, object> GetCharExp(Account account, Request req)
		{
			Character character = account.GetCharacter(req.Str("s_charIndx"));
			if (character == null)
				return Packets.Error(ErrorId.NotExistIndex);

			int stage = account.Stage;
			int sent = req.Int("i_GainExp", -1);
			if (sent >= 1 && sent <= account.MaxStage)
				stage = sent;
			int tier = MonsterTier(stage);

			AddExp(character, (int)Math.Ceiling(Tables.Float(Tables.ExpCurve(), "f_Mobexpvar") * stage * (tier + 1)));

			List<object> rewards = new List<object>();
			long gold = StageGold(account, stage) + TierGold(stage, tier);
			account.Gold += gold;
			AddReward(rewards, Gold, (int)gold);
			if (tier > 0)
			{
				int powder = StagePowder(stage * tier);
				account.Powder += powder;
				AddReward(rewards, Powder, powder);
			}
			if (tier == 3)
			{
				account.Ticket += 1;
				AddReward(rewards, Ticket, 1);
			}
			if (account.Rng.Next(100) < DropChance[tier])
			{
				Item item = Drop(account, character);
				if (item != null)
					AddReward(rewards, item.Kind * 10, 1);     // e_EconomyType Weapon_01 10, Armor_01 20, Accessory_01 30
			}

			account.Enemy += 1;
			account.Stage = stage + 1;
			account.MaxStage = Math.Max(account.MaxStage, account.Stage);

			Dictionary<string, object> reply = Packets.Ok();
			reply["s_CharIdx"] = character.Uid;
			reply["i_Level"] = character.Level;
			reply["i_Exp"] = character.Exp;
			reply["i_Enemy"] = account.Enemy;
			reply["i_Stage"] = account.Stage;
			reply["i_MaxStage"] = account.MaxStage;
			reply["list_Reward"] = rewards;
			return reply;
		}

		// ---- rules ----

		/// <summary>0 normal, 1 middle boss, 2 boss, 3 scene boss (ObjectDefine.e_MonsterLevel), as the client spawns it.</summary>
		static int MonsterTier(int stage)
		{
			Dictionary<string, object> spawn = SpawnRow(stage);
			if (spawn == null)
				return 0;
			if (IsMultiple(stage, Tables.Int(spawn, "i_SceneBossSpawnLv"))) return 3;
			if (IsMultiple(stage, Tables.Int(spawn, "i_BossSpawnLv"))) return 2;
			if (IsMultiple(stage, Tables.Int(spawn, "i_MidBossSpawnLv"))) return 1;
			return 0;
		}

		static Dictionary<string, object> SpawnRow(int stage)
		{
			Dictionary<string, object> map = Tables.MapOfStage(stage);
			return map == null ? null : Tables.MobSpawn(Tables.Int(map, "i_SpawnIndex"));
		}

		static bool IsMultiple(int stage, int every)
		{
			return every > 0 && stage % every == 0;
		}

		/// <summary>A roll in [i_mobgoldmin, i_mobgoldmax] of the monster gold row, times the stage.</summary>
		internal static long StageGold(Account account, int stage)
		{
			Dictionary<string, object> row = Tables.MobGold();
			if (row == null)
				return 0;
			int min = Tables.Int(row, "i_mobgoldmin");
			int max = Math.Max(min, Tables.Int(row, "i_mobgoldmax"));
			return (long)account.Rng.Next(min, max + 1) * stage;
		}

		/// <summary>f_RewardPowderVar0 of the monster gold row times the given factor, at least 1.</summary>
		internal static int StagePowder(int factor)
		{
			return Math.Max(1, (int)(Tables.Float(Tables.MobGold(), "f_RewardPowderVar0") * factor));
		}

		static int TierGold(int stage, int tier)
		{
			Dictionary<string, object> spawn = SpawnRow(stage);
			if (spawn == null)
				return 0;
			switch (tier)
			{
				case 1: return Tables.Int(spawn, "i_RewardGoldMidBoss");
				case 2: return Tables.Int(spawn, "i_RewardGoldBoss");
				case 3: return Tables.Int(spawn, "i_RewardGoldSceneBoss");
			}
			return 0;
		}

		/// <summary>Adds exp and raises the level while the client's curve allows (one remain point a level).</summary>
		static void AddExp(Character character, int exp)
		{
			character.Exp += exp;
			character.TotalExp += exp;
			for (int need = Tables.RequiredExp(character.Level); need > 0 && character.Exp >= need; need = Tables.RequiredExp(character.Level))
			{
				character.Exp -= need;
				character.Level += 1;
				character.RemainPoint += 1;
			}
		}

		/// <summary>A random piece the hero can use goes to its inventory (shown as new); null if there is none.</summary>
		static Item Drop(Account account, Character character)
		{
			Item item = account.GiveRandomItem(character, Tables.DropItems(character.TableIdx));
			if (item == null)
				return null;
			// Every chat client announces the drop (ChatManager's "getitembroadcast": Message_Equipment).
			Chat.Broadcast("getitembroadcast", new Dictionary<string, object> { { "strNickname", account.NickName }, { "iIndex", item.Index }, { "iGrade", item.Grade } });
			return item;
		}

		static void AddReward(List<object> rewards, int type, int amount)
		{
			if (amount > 0)
				rewards.Add(Packets.Reward(type, amount));
		}
	}
}
