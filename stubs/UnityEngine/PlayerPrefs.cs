// Stands in for Unity's engine: UnityEngine.PlayerPrefs, kept as PlayerPrefs.json in the data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values = new Dictionary<string, object>();

		static string _File { get { return Path.Combine(Application.persistentDataPath ?? ".", "PlayerPrefs.json"); } }

		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		/// <summary>
		/// Each set writes the whole file to disk at once in this stub, unlike Unity, which keeps
		/// changes in memory until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { s_Values[key] = value; Save(); }
		public static void SetString(string key, string value) { s_Values[key] = value ?? string.Empty; Save(); }

		/// <summary>Writes {"int":{..},"string":{..}}.</summary>
		public static void Save()
		{
			var ints = new Dictionary<string, int>();
			var strings = new Dictionary<string, string>();
			foreach (var kv in s_Values)
			{
				if (kv.Value is int) ints[kv.Key] = (int)kv.Value;
				else strings[kv.Key] = (string)kv.Value;
			}
			var all = new Dictionary<string, object> { { "int", ints }, { "string", strings } };
			File.WriteAllText(_File, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
		}

		/// <summary>Player.Boot: reads the data folder's file (or starts empty).</summary>
		internal static void _Load()
		{
			s_Values = new Dictionary<string, object>();
			if (!File.Exists(_File)) return;
			using (var doc = JsonDocument.Parse(File.ReadAllText(_File)))
			{
				JsonElement e;
				if (doc.RootElement.TryGetProperty("int", out e))
					foreach (var p in e.EnumerateObject()) s_Values[p.Name] = p.Value.GetInt32();
				if (doc.RootElement.TryGetProperty("string", out e))
					foreach (var p in e.EnumerateObject()) s_Values[p.Name] = p.Value.GetString();
			}
		}
	}
}
