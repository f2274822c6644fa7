// Stand-in for Unity's PlayerPrefs: int/float/string values kept in the file DataPath/PlayerPrefs.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityStandIn;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string FilePath => Path.Combine(EngineLoop.DataPath, "PlayerPrefs.json");

		internal static void Unload() => store = null;

		static Store Data
		{
			get
			{
				if (store != null) return store;
				store = new Store();
				try
				{
					if (File.Exists(FilePath)) store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
				}
				catch (Exception e) { Debug.LogWarning("PlayerPrefs: can't read " + FilePath + ": " + e.Message); }
				store.ints ??= new Dictionary<string, int>();
				store.floats ??= new Dictionary<string, float>();
				store.strings ??= new Dictionary<string, string>();
				return store;
			}
		}

		static void Write()
		{
			Directory.CreateDirectory(EngineLoop.DataPath);
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
			File.Move(tmp, FilePath, true);
		}

		static void Remove(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }

		/// <summary>
		/// Every setter, as well as DeleteKey and DeleteAll, writes the whole file at once, unlike
		/// Unity, which keeps changes in memory until Save or application quit.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Data.ints[key] = value; Write(); }
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;

		public static void SetFloat(string key, float value) { Remove(key); Data.floats[key] = value; Write(); }
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;

		public static void SetString(string key, string value) { Remove(key); Data.strings[key] = value ?? ""; Write(); }
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
		public static void DeleteKey(string key) { Remove(key); Write(); }
		public static void DeleteAll() { Data.ints.Clear(); Data.floats.Clear(); Data.strings.Clear(); Write(); }
		public static void Save() { if (store != null) Write(); }
	}
}
