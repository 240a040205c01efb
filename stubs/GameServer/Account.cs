// Part of the server stand-in (stubs/GameServer): the account store. Every account lives in memory for
// the server's run: currencies, heroes (level, exp, combos, equipment, inventory, passives), combo slot
// rates, stage progress, hardcore run, buffs and cooldowns, pvp and achievement progress.
// A new account gets the heroes of the character table (one per type, its first costume set), each wearing its default weapon (CharacterInfo.i_DefaultWeapon).
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>One piece of equipment (the reply's EquipObj).</summary>
	class Item
	{
		public string Uid;
		public int Index;           // Itemdb i_Index (ends in 00; the lock flags are added when sent)
		public int Kind, Type;      // Itemdb i_Kind / i_Type: where it is worn
		public int Str, Dex, Dur, Luk;
		public int Option;          // ItemOptioninfo index, 0 = none
		public int Level = 1;
		public int Grade = 1;
		public int Rare;            // RateInfo key
		public bool Lock, PvpLock;
		public int Status;          // >0 = an upgrade in progress (e_UpgradeMode)
		public long CompleteMs;
		public bool IsNew;          // shown once as new (-1) in the item list

		/// <summary>Equip slot: 0 weapon, 1-5 armour by type, 6 amulet, 7 ring (ItemHelper.CheckIndex).</summary>
		public int Slot
		{
			get
			{
				if (Kind == 1) return 0;
				if (Kind == 2) return Type;
				if (Kind == 3) return 5 + Type;
				return -1;
			}
		}
	}

	class Passive
	{
		public int Level;
		public long EndMs;          // 0 = ready; else the level-up ends then

		/// <summary>Applies a level-up whose time is over.</summary>
		public void Settle(long now)
		{
			if (EndMs != 0 && EndMs <= now)
			{
				Level++;
				EndMs = 0;
			}
		}
	}

	class Character
	{
		public string Uid;
		public Account Owner;
		public int TableIdx;
		public int Level = 1;
		public int Exp;             // exp inside the current level
		public int TotalExp;
		public int RemainPoint;
		public int[] Combo = new int[5];
		public int[] ExCombo = new int[11];
		public Item[] Equip = new Item[8];
		public List<Item> Inventory = new List<Item>();
		public Dictionary<int, long> ComboTree = new Dictionary<int, long>();   // tree index -> 1 open, else unlock end ms
		public Dictionary<int, Passive> Passives = new Dictionary<int, Passive>();

		/// <summary>Hero type: 1 Lexi, 2 Sherin (BaseCharacterInfo.GetChracterType).</summary>
		public int HeroType { get { return (TableIdx / 10000) % 100; } }
	}

	class Buff
	{
		public int Index;
		public long EndMs;
	}

	class ComboSlot
	{
		public float Rate;
	}

	/// <summary>The active step of one achievement chain.</summary>
	class AchievementStep
	{
		public int Index;
		public int Status;          // 0 ongoing, 2 complete (chain finished)
	}

	partial class Account
	{
		/// <summary>Every request runs under this lock.</summary>
		public static readonly object Gate = new object();
		static readonly Dictionary<string, Account> ByUuid = new Dictionary<string, Account>();
		static readonly Dictionary<string, Character> ByCharUid = new Dictionary<string, Character>();

		public string Uuid;
		public string SnsToken;     // linked Facebook/Google id, null = guest only
		public int SnsType;
		public string NickName = string.Empty;
		public long Gold;
		public int Powder, Essence, Cash, Ticket;
		public int Timeleap;
		public int Stage = 1, MaxStage = 1;
		public int Enemy;           // monsters killed (stages cleared)
		public int RemainAds = 5;   // rule: five ads a day
		public int League;          // PvpDefine.e_LeagueType
		public int PvpWins;
		public int AutoSell = -1;   // -1 locked, 0 off, >0 grade sold
		public int CurrentSlot;
		public int Unlock;          // last open hero slot: 0 until the first timeleap
		public List<Character> Characters = new List<Character>();
		public ComboSlot[] ComboSlots = new ComboSlot[5];
		public ComboSlot[] PvpComboSlots = new ComboSlot[5];
		public List<AchievementStep> Achievements = new List<AchievementStep>();
		public int HardCurrent;     // stage of the running hardcore run, 0 = none
		public int HardMax;         // highest hardcore stage cleared
		public int HardKill;
		public List<Buff> Buffs = new List<Buff>();
		public long AdCoolMs, DiaCoolMs, ShieldMs;
		public Random Rng;

		public static long NowMs()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}

		public static string NewUid()
		{
			return Guid.NewGuid().ToString("N");
		}

		public static Account Find(string uuid)
		{
			Account account;
			if (string.IsNullOrEmpty(uuid) || !ByUuid.TryGetValue(uuid, out account))
				return null;
			return account;
		}

		/// <summary>Every account the server holds.</summary>
		public static List<Account> EnumerateAll()
		{
			return new List<Account>(ByUuid.Values);
		}

		public static Account FindBySns(string token)
		{
			if (string.IsNullOrEmpty(token))
				return null;
			foreach (Account account in ByUuid.Values)
				if (account.SnsToken == token)
					return account;
			return null;
		}

		public static Account FindByNickName(string nick)
		{
			foreach (Account account in ByUuid.Values)
				if (string.Equals(account.NickName, nick, StringComparison.OrdinalIgnoreCase))
					return account;
			return null;
		}

		public static Character FindCharacter(string uid)
		{
			Character character;
			if (string.IsNullOrEmpty(uid) || !ByCharUid.TryGetValue(uid, out character))
				return null;
			return character;
		}

		public Character GetCharacter(string uid)
		{
			Character character = FindCharacter(uid);
			return character != null && character.Owner == this ? character : null;
		}

		/// <summary>A new account (under the given UUID, or a new one): the table's heroes (first set of each type) with their default weapons.</summary>
		public static Account Create(string uuid)
		{
			Account account = new Account();
			account.Uuid = string.IsNullOrEmpty(uuid) ? NewUid() : uuid;
			account.Rng = new Random(StableHash(account.Uuid));
			for (int i = 0; i < 5; ++i)
			{
				account.ComboSlots[i] = new ComboSlot { Rate = Tables.DefaultComboRate(i) };
				account.PvpComboSlots[i] = new ComboSlot { Rate = Tables.DefaultComboRate(i) };
			}
			foreach (Dictionary<string, object> hero in Tables.Heroes())
				if (!account.Characters.Exists(c => c.HeroType == (Tables.Int(hero, "i_Index") / 10000) % 100))   // one hero per type: its first costume set
					account.AddHero(hero);
			foreach (Dictionary<string, object> chain in Tables.AchievementChains())
				account.Achievements.Add(new AchievementStep { Index = Tables.Int(chain, "i_Index") });
			ByUuid[account.Uuid] = account;
			Console.WriteLine("[GameServer] new account " + account.Uuid);
			return account;
		}

		void AddHero(Dictionary<string, object> hero)
		{
			Character character = new Character();
			character.Uid = NewUid();
			character.Owner = this;
			character.TableIdx = Tables.Int(hero, "i_Index");
			foreach (int kind in Tables.PassiveKinds())
				character.Passives[kind] = new Passive();

			// The hero starts with the first node of its combo tree open and in slot 0.
			Dictionary<string, object> node = Tables.FirstComboNode(character.HeroType);
			if (node != null)
			{
				character.ComboTree[Tables.Int(node, "i_Index")] = 1;
				character.Combo[0] = Tables.Int(node, "i_ComboboxIndex");
			}

			Item weapon = NewItem(Tables.Int(hero, "i_DefaultWeapon"), false);
			if (weapon != null && weapon.Slot >= 0)
				character.Equip[weapon.Slot] = weapon;

			Characters.Add(character);
			ByCharUid[character.Uid] = character;
		}

		/// <summary>A piece of equipment from its Itemdb row: stats rolled within the ItemVarinfo ranges; null if no row.</summary>
		public Item NewItem(int index, bool withOption)
		{
			Dictionary<string, object> row = Tables.Item(index);
			if (row == null)
				return null;
			Item item = new Item();
			item.Uid = NewUid();
			item.Index = index;
			item.Kind = Tables.Int(row, "i_Kind");
			item.Type = Tables.Int(row, "i_Type");
			item.Grade = Math.Max(1, Tables.Int(row, "i_Grade"));
			item.Rare = Tables.Rarity(item.Grade - 1);
			Dictionary<string, object> var = Tables.ItemVar(Tables.Int(row, "i_ItemVarId"));
			if (var != null)
			{
				item.Str = Rng.Next(0, Tables.Int(var, "i_StrRange") + 1);
				item.Dex = Rng.Next(0, Tables.Int(var, "i_DexRange") + 1);
				item.Dur = Rng.Next(0, Tables.Int(var, "i_DurRange") + 1);
				item.Luk = Rng.Next(0, Tables.Int(var, "i_LucRange") + 1);
			}
			if (withOption)
			{
				int option = Rng.Next(Tables.Int(row, "i_2ndOptionMin"), Tables.Int(row, "i_2ndOptionMax") + 1);
				if (option > 0 && Tables.HasItemOption(option))
					item.Option = option;
			}
			return item;
		}

		/// <summary>A piece from a random one of the Itemdb rows into the hero's bag, shown as new, with a second option
		/// from grade 2; null if there is none.</summary>
		public Item GiveRandomItem(Character hero, List<Dictionary<string, object>> rows)
		{
			if (rows.Count == 0)
				return null;
			Dictionary<string, object> row = rows[Rng.Next(rows.Count)];
			Item item = NewItem(Tables.Int(row, "i_Index"), Tables.Int(row, "i_Grade") >= 2);
			if (item == null)
				return null;
			item.IsNew = true;
			hero.Inventory.Add(item);
			return item;
		}

		/// <summary>Active buffs, the expired ones dropped.</summary>
		public List<Buff> ActiveBuffs()
		{
			long now = NowMs();
			Buffs.RemoveAll(b => b.EndMs <= now);
			return Buffs;
		}

		/// <summary>The count an achievement chain follows, by its group (index / 100 in Achievementdb):
		/// 6001 monsters defeated, 6002 floor reached, 6003 duels won.</summary>
		public int AchievementCount(int index)
		{
			switch (index / 100)
			{
				case 6001: return Enemy;
				case 6002: return (MaxStage - 1) / 5 + 1;   // Helper.ConvertFloorFromStage
				case 6003: return PvpWins;
			}
			return 0;
		}

		static int StableHash(string text)
		{
			int hash = 17;
			foreach (char c in text)
				hash = hash * 31 + c;
			return hash;
		}
	}
}
