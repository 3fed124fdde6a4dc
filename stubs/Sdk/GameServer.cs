// Stands in for the game's server: WWW requests are answered from a local folder (GAME_SERVER_DIR,
// default <AppContext.BaseDirectory>/server), never from the network.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class GameServer
{
	/// <summary>Added to the machine's clock for the server time (tests set it; Engine.Reset clears it).</summary>
	public static TimeSpan timeOffset;

	static GameServer()
	{
		Engine.OnReset += () => timeOffset = TimeSpan.Zero;
	}

	public static string Folder
	{
		get
		{
			string d = Environment.GetEnvironmentVariable("GAME_SERVER_DIR");
			return string.IsNullOrEmpty(d) ? Path.Combine(AppContext.BaseDirectory, "server") : d;
		}
	}

	public static DateTime Now { get { return DateTime.Now + timeOffset; } }

	/// <summary>The answer to url, by its last path segment: VersionData.xml gives that file's text;
	/// &lt;name&gt;.assetBundle gives that file, whose lines name the bundle's assets; getCurrentTime.ctv gives
	/// {"desc":"yyyy-MM-dd HH:mm:ss"} with Now. Anything else, or a missing file, sets error.</summary>
	public static string Get(string url, out string[] bundleAssets, out string error)
	{
		bundleAssets = null;
		error = null;
		string name = url ?? "";
		int cut = name.IndexOfAny(new[] { '?', '#' });
		if (cut >= 0) name = name.Substring(0, cut);
		name = name.Substring(name.LastIndexOf('/') + 1);
		if (name == "getCurrentTime.ctv")
			return "{\"desc\":\"" + Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "\"}";
		string file = Path.Combine(Folder, name);
		bool bundle = name.EndsWith(".assetBundle", StringComparison.Ordinal);
		if ((name == "VersionData.xml" || bundle) && File.Exists(file))
		{
			string text = File.ReadAllText(file).TrimStart('\uFEFF');
			if (bundle)
				bundleAssets = Array.FindAll(Array.ConvertAll(text.Split('\n'), s => s.Trim()), s => s.Length > 0);
			return text;
		}
		error = "404 Not Found: " + url;
		return null;
	}
}
