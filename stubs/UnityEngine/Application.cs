// Part of the Unity engine stand-in: Application, Time, Screen, Debug, Input and the other static services.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish,
		Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>GAME_PREFS_DIR, else ~/.local/share/game-prefs; created on use.</summary>
		public static string persistentDataPath
		{
			get
			{
				string d = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
				if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-prefs");
				Directory.CreateDirectory(d);
				return d;
			}
		}

		/// <summary>From CultureInfo.CurrentUICulture: zh-TW/HK/MO/Hant give ChineseTraditional.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				string n = c.Name;
				if (c.TwoLetterISOLanguageName == "zh")
					return n.Contains("Hant") || n.EndsWith("TW") || n.EndsWith("HK") || n.EndsWith("MO") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
				SystemLanguage l;
				string english = c.IsNeutralCulture || c.Parent == CultureInfo.InvariantCulture ? c.EnglishName : c.Parent.EnglishName;
				return Enum.TryParse(english.Split(' ')[0], out l) ? l : SystemLanguage.Unknown;
			}
		}

		/// <summary>The game server is a local folder, so it is always reachable.</summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// OpenURL only logs the address in this stub, while Unity opens it in the platform's
		/// browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// Quit only sets Engine.quitRequested, and the caller keeps running; a Unity player shuts
		/// down instead.
		/// </summary>
		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Screen.width and height are fixed at 720 by 1280 in this stub, while Unity reports the
		/// current screen or window size in pixels.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		/// <summary>
		/// sleepTimeout is only stored here; on a device Unity uses it to keep the screen on or let
		/// it dim.
		/// </summary>
		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}

	/// <summary>Writes to standard error.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public enum KeyCode { Escape = 27, Space = 32 }

	/// <summary>The player taps through the host's commands; no key is ever down.</summary>
	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public static class Handheld
	{
		/// <summary>
		/// Vibrate only logs in this stub, while Unity vibrates a handheld device.
		/// </summary>
		public static void Vibrate() { Debug.Log("Vibrate"); }
	}

	/// <summary>Serializes public and [SerializeField] fields, as Unity does.</summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object v)
		{
			if (v == null || v is string || v is bool || v is Enum || v.GetType().IsPrimitive) { sb.Append(JsonSerializer.Serialize(v, v == null ? typeof(object) : v.GetType())); return; }
			if (v is Object) { sb.Append("{\"instanceID\":").Append(((Object)v).GetInstanceID()).Append('}'); return; }
			IList list = v as IList;
			string sep = "";
			if (list != null)
			{
				sb.Append('[');
				foreach (object e in list) { sb.Append(sep); Write(sb, e); sep = ","; }
				sb.Append(']');
				return;
			}
			sb.Append('{');
			foreach (FieldInfo f in Engine.Serialized(v.GetType()))
			{
				sb.Append(sep).Append(JsonSerializer.Serialize(f.Name)).Append(':');
				Write(sb, f.GetValue(v));
				sep = ",";
			}
			sb.Append('}');
		}
	}
}
