// Stand-in for the Unity engine's PlayerPrefs: typed key/value pairs kept in
// <GAME_DATA_DIR>/PlayerPrefs.json (GAME_DATA_DIR defaults to ./data). Every Set and Delete
// writes the file, so a restarted game remembers them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Entry
		{
			public string Type { get; set; }	// "int", "float" or "string"
			public string Value { get; set; }
		}

		static readonly object s_Lock = new object();
		static Dictionary<string, Entry> s_Entries;
		static string s_LoadedPath;

		static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = "data";
				return Path.GetFullPath(Path.Combine(dir, "PlayerPrefs.json"));
			}
		}

		// Loads the file the first time, and again when GAME_DATA_DIR points somewhere else.
		static Dictionary<string, Entry> Entries
		{
			get
			{
				string path = FilePath;
				if (s_Entries == null || s_LoadedPath != path)
				{
					s_LoadedPath = path;
					s_Entries = new Dictionary<string, Entry>();
					if (File.Exists(path))
					{
						var loaded = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path));
						if (loaded != null)
							s_Entries = loaded;
					}
				}
				return s_Entries;
			}
		}

		static void Write()
		{
			string path = s_LoadedPath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(s_Entries, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(tmp, path, true);
		}

		static void Set(string key, string type, string value)
		{
			lock (s_Lock)
			{
				Entries[key] = new Entry { Type = type, Value = value };
				// Unity keeps PlayerPrefs changes in memory and writes them to disk when the
				// application quits or when PlayerPrefs.Save is called; this stub writes the whole
				// file on every change instead.
				Write();
			}
		}

		static bool TryGet(string key, string type, out string value)
		{
			lock (s_Lock)
			{
				Entry e;
				if (key != null && Entries.TryGetValue(key, out e) && e.Type == type)
				{
					value = e.Value;
					return true;
				}
			}
			value = null;
			return false;
		}

		public static bool HasKey(string key)
		{
			lock (s_Lock)
			{
				return key != null && Entries.ContainsKey(key);
			}
		}

		public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "string", value ?? string.Empty);

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue)
		{
			string s;
			return TryGet(key, "int", out s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string s;
			return TryGet(key, "float", out s) ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string s;
			return TryGet(key, "string", out s) ? s : defaultValue;
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				if (key != null && Entries.Remove(key))
					Write();
			}
		}

		public static void DeleteAll()
		{
			lock (s_Lock)
			{
				Entries.Clear();
				Write();
			}
		}
	}
}
