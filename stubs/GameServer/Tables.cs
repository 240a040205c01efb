// Part of the server stand-in (stubs/GameServer): the table data the client ships (src/Resources/DB/*.sql,
// SQL text), opened in memory with Microsoft.Data.Sqlite, so the server's amounts (exp curve, gold, drops,
// starting equipment, combo slot prices) come from the same rows the client reads.
// Resources folder: GAME_RESOURCES, else <assembly folder>/Resources, else the repo's src/Resources above it.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;

namespace GameServer
{
	static class Tables
	{
		static readonly Dictionary<string, SqliteConnection> Databases = new Dictionary<string, SqliteConnection>();
		static string s_Folder;

		static string Folder
		{
			get
			{
				if (s_Folder == null)
					s_Folder = FindFolder();
				return s_Folder;
			}
		}

		static string FindFolder()
		{
			string setting = Environment.GetEnvironmentVariable("GAME_RESOURCES");
			if (!string.IsNullOrEmpty(setting))
				return setting;
			string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (Directory.Exists(Path.Combine(beside, "DB")))
				return beside;
			for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string candidate = Path.Combine(dir.FullName, "src", "Resources");
				if (Directory.Exists(Path.Combine(candidate, "DB")))
					return candidate;
			}
			throw new DirectoryNotFoundException("GameServer: no Resources folder with DB/*.sql (set GAME_RESOURCES)");
		}

		/// <summary>Opens the named table database (e.g. "Itemdb") once, from DB/&lt;name&gt;.sql.</summary>
		static SqliteConnection Open(string name)
		{
			SqliteConnection db;
			if (Databases.TryGetValue(name, out db))
				return db;
			string file = Path.Combine(Folder, "DB", name + ".sql");
			db = new SqliteConnection("Data Source=:memory:");
			db.Open();
			using (SqliteCommand command = db.CreateCommand())
			{
				command.CommandText = File.ReadAllText(file);
				command.ExecuteNonQuery();
			}
			Databases[name] = db;
			return db;
		}

		/// <summary>Runs a query; each row maps column name to value (long, double, string or null).</summary>
		public static List<Dictionary<string, object>> Rows(string database, string sql, params object[] args)
		{
			List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
			lock (Databases)
			{
				using (SqliteCommand command = Open(database).CreateCommand())
				{
					command.CommandText = sql;
					for (int i = 0; i < args.Length; ++i)
						command.Parameters.AddWithValue("$" + i, args[i]);
					using (SqliteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							Dictionary<string, object> row = new Dictionary<string, object>();
							for (int c = 0; c < reader.FieldCount; ++c)
								row[reader.GetName(c)] = reader.IsDBNull(c) ? null : reader.GetValue(c);
							rows.Add(row);
						}
					}
				}
			}
			return rows;
		}

		public static Dictionary<string, object> Row(string database, string sql, params object[] args)
		{
			List<Dictionary<string, object>> rows = Rows(database, sql, args);
			return rows.Count > 0 ? rows[0] : null;
		}

		public static int Int(Dictionary<string, object> row, string column)
		{
			return row[column] == null ? 0 : Convert.ToInt32(row[column]);
		}

		public static float Float(Dictionary<string, object> row, string column)
		{
			return row[column] == null ? 0f : Convert.ToSingle(row[column]);
		}

		// ---- the rows the server uses ----

		/// <summary>The playable heroes' rows (Characterinfo 11xxxxxxx: each type's costume sets, the first the hero itself), in index order.</summary>
		public static List<Dictionary<string, object>> Heroes()
		{
			return Rows("Characterdb", "SELECT * FROM Characterinfo WHERE i_Index BETWEEN 110000000 AND 119999999 ORDER BY i_Index");
		}

		/// <summary>An equipment row of Itemdb, or null.</summary>
		public static Dictionary<string, object> Item(int index)
		{
			return Row("Itemdb", "SELECT * FROM Itemdb WHERE i_Index = $0", index);
		}

		/// <summary>Equipment a hero can wear: its own weapons and outfits (i_CharacterIndex the hero or one of its costume
		/// sets, which share the hero's index / 100), and armour/accessories for anyone.</summary>
		public static List<Dictionary<string, object>> DropItems(int heroIndex)
		{
			return Rows("Itemdb", "SELECT * FROM Itemdb WHERE i_CharacterIndex / 100 = $0 / 100 OR (i_Kind <> 1 AND i_CharacterIndex = 0) ORDER BY i_Index", heroIndex);
		}

		public static Dictionary<string, object> ItemVar(int index)
		{
			return Row("ItemVardb", "SELECT * FROM ItemVarinfo WHERE i_Index = $0", index);
		}

		/// <summary>The rarity key the client looks up in RateInfo (must exist): the highest key not above the wanted one.</summary>
		public static int Rarity(int wanted)
		{
			Dictionary<string, object> row = Row("Basedb", "SELECT i_Rate FROM RateInfo WHERE i_Rate <= $0 ORDER BY i_Rate DESC LIMIT 1", wanted);
			if (row == null)
				row = Row("Basedb", "SELECT i_Rate FROM RateInfo ORDER BY i_Rate LIMIT 1");
			return row == null ? 0 : Int(row, "i_Rate");
		}

		/// <summary>Whether ItemOptioninfo has this second option.</summary>
		public static bool HasItemOption(int index)
		{
			return Row("SetOptiondb", "SELECT i_Index FROM ItemOptioninfo WHERE i_Index = $0", index) != null;
		}

		/// <summary>Row 1 of the exp table, as the client's UpdateRequireLvUpExp uses it.</summary>
		public static Dictionary<string, object> ExpCurve()
		{
			return Row("CharacterExpdb", "SELECT * FROM CharacterExpinfo WHERE i_Index = 1");
		}

		/// <summary>Exp needed to leave this level: the client's formula (BaseCharacterInfo.UpdateRequireLvUpExp).</summary>
		public static int RequiredExp(int level)
		{
			Dictionary<string, object> e = ExpCurve();
			int need = (int)Math.Pow(level, Int(e, "i_Charexptrial"));
			need += Int(e, "i_Charexpvar1") * level + Int(e, "i_Charexpvar2");
			need += Int(e, "i_Charexpvar3") * level * (level / Int(e, "i_Charexpvar4"));
			if (level >= Int(e, "i_Charexpcondition"))
				need += Int(e, "i_Charexpvar5") * level * (level / Int(e, "i_Charexpvar6"));
			return need;
		}

		/// <summary>The monster gold row (mobgoldvardb has one, the one the timeleap reward also reads).</summary>
		public static Dictionary<string, object> MobGold()
		{
			return Row("mobgoldvardb", "SELECT * FROM mobglodinfo ORDER BY i_index LIMIT 1");
		}

		/// <summary>The map a stage belongs to, as MapDB.GetInfoByStageLevel finds it (wrapping past the last map).</summary>
		public static Dictionary<string, object> MapOfStage(int stage)
		{
			List<Dictionary<string, object>> maps = Rows("Mapdb", "SELECT * FROM Mapinfo ORDER BY i_Index");
			int total = 0;
			foreach (Dictionary<string, object> map in maps)
				total += Int(map, "i_MaxStageLevel");
			if (total <= 0)
				return null;
			int left = (stage - 1) % total + 1;
			foreach (Dictionary<string, object> map in maps)
			{
				left -= Int(map, "i_MaxStageLevel");
				if (left <= 0)
					return map;
			}
			return null;
		}

		public static Dictionary<string, object> MobSpawn(int index)
		{
			return Row("MonsterSpawndb", "SELECT * FROM MonsterSpawninfo WHERE i_Index = $0", index);
		}

		/// <summary>Passive kinds of the passive table.</summary>
		public static List<int> PassiveKinds()
		{
			List<int> kinds = new List<int>();
			foreach (Dictionary<string, object> row in Rows("Buffdb", "SELECT DISTINCT i_PassiveKind FROM PassiveBuffinfo ORDER BY i_PassiveKind"))
				kinds.Add(Int(row, "i_PassiveKind"));
			return kinds;
		}

		public static Dictionary<string, object> Achievement(int index)
		{
			return Row("Achievementdb", "SELECT * FROM Achievementinfo WHERE i_Index = $0", index);
		}

		/// <summary>The first achievement of each chain.</summary>
		public static List<Dictionary<string, object>> AchievementChains()
		{
			return Rows("Achievementdb", "SELECT * FROM Achievementinfo WHERE i_PrevIndex = 0 ORDER BY i_Index");
		}

		/// <summary>Starting use rate of each combo slot (Accountinfo).</summary>
		public static float DefaultComboRate(int slot)
		{
			Dictionary<string, object> row = Row("Accountdb", "SELECT * FROM Accountinfo LIMIT 1");
			return row == null ? 0f : Float(row, "f_DefaultComboSlotRate" + slot);
		}

		/// <summary>Gold to raise a combo slot from its current whole rate (slotboxgoldinfo), as MyAccount.GetSlotBoxGold reads it.</summary>
		public static int SlotUpgradeGold(float rate, int slot, bool pvp)
		{
			Dictionary<string, object> row = Row("slotboxgolddb", "SELECT * FROM slotboxgoldinfo WHERE i_ComboRate = $0", (int)rate);
			if (row == null)
				return 0;
			return Int(row, (pvp ? "i_PVPCostCombo" : "i_CostCombo") + (slot + 1));
		}

		/// <summary>The first combo-tree node of a hero type (no parent, lowest level, lowest index), or null.</summary>
		public static Dictionary<string, object> FirstComboNode(int heroType)
		{
			return Row("Combotreedb", "SELECT * FROM Combotreedb WHERE i_Index / 100000 = $0 AND i_UpperCombotreeIndex1 = 0 ORDER BY i_LevelRequired, i_Index LIMIT 1", heroType);
		}

		public static List<string> BanWords()
		{
			List<string> words = new List<string>();
			foreach (Dictionary<string, object> row in Rows("BanWorddb", "SELECT s_ChatBanWord FROM ChatWordinfo"))
				if (row["s_ChatBanWord"] != null)
					words.Add(row["s_ChatBanWord"].ToString());
			return words;
		}
	}
}
