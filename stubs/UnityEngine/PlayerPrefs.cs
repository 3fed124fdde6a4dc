// Part of the Unity engine stand-in: PlayerPrefs, kept in playerprefs.json under Application.persistentDataPath
// (GAME_PREFS_DIR) and written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sData;
		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		/// <summary>Values by key, each prefixed by its kind: "i:", "f:" or "s:".</summary>
		static Dictionary<string, string> data
		{
			get
			{
				if (sData != null) return sData;
				sData = new Dictionary<string, string>();
				if (File.Exists(file))
					try { sData = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) ?? sData; }
					catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable " + file + ": " + e.Message); }
				return sData;
			}
		}

		internal static void Forget() { sData = null; }

		/// <summary>
		/// Writes the file on every set, unlike Unity, which writes prefs to disk only on Save or
		/// when the application quits.
		/// </summary>
		static void Set(string key, string value) { data[key] = value; Save(); }
		static string Get(string key, string kind)
		{
			string v;
			return data.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(2) : null;
		}

		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "i:");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, "f:");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s:") ?? defaultValue; }
		public static bool HasKey(string key) { return data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (data.Remove(key)) Save(); }
		public static void DeleteAll() { data.Clear(); Save(); }
		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(data)); }
	}
}
