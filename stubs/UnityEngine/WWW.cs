// Part of the Unity engine stand-in: WWW, AssetBundle and Caching. Requests go to the game-server stand-in
// (GameServer, a local folder), never to the network.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>A request answered by GameServer; it completes one frame after it is made.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly int mFrame;
		readonly string mText, mError;
		readonly AssetBundle mBundle;

		public WWW(string url)
		{
			this.url = url;
			mFrame = Engine.frame;
			string[] assets;
			mText = GameServer.Get(url, out assets, out mError) ?? "";
			if (assets != null) mBundle = new AssetBundle(url, assets);
		}

		public string url { get; private set; }
		public bool isDone { get { return Engine.frame > mFrame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return isDone ? mText : ""; } }
		public string error { get { return isDone ? mError : null; } }
		public AssetBundle assetBundle { get { return isDone ? mBundle : null; } }
		public override bool keepWaiting { get { return !isDone; } }
		public void Dispose() { }

		/// <summary>Downloads the bundle and records it with its version, so IsVersionCached holds on later launches.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			WWW w = new WWW(url);
			if (w.mBundle != null) Caching.Remember(url, version);
			return w;
		}
	}

	/// <summary>A bundle named by its server file's lines; each listed asset loads as a blank placeholder.</summary>
	public sealed class AssetBundle : Object
	{
		readonly string[] mNames;
		readonly Dictionary<string, Object> mLoaded = new Dictionary<string, Object>();
		bool mUnloaded;

		internal AssetBundle(string url, string[] names)
		{
			name = Path.GetFileName(url);
			mNames = names;
		}

		public string[] GetAllAssetNames() { return (string[])mNames.Clone(); }
		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }
		/// <summary>The listed asset of that name (case and any path or extension ignored), else null.</summary>
		public Object LoadAsset(string name, Type type)
		{
			if (mUnloaded || name == null) return null;
			string hit = Array.Find(mNames, n => string.Equals(Base(n), Base(name), StringComparison.OrdinalIgnoreCase));
			if (hit == null) return null;
			string key = type.FullName + "|" + Base(hit).ToLowerInvariant();
			Object o;
			if (!mLoaded.TryGetValue(key, out o)) mLoaded[key] = o = Engine.Placeholder(type == typeof(Object) ? typeof(TextAsset) : type, Base(hit));
			return o;
		}
		static string Base(string n) { return Path.GetFileNameWithoutExtension(n.Replace('\\', '/')); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object o in mLoaded.Values) Engine.Kill(o);
			mLoaded.Clear();
			mUnloaded = true;
		}
	}

	/// <summary>Bundle versions downloaded, kept in bundle-cache.txt in the persistent folder.</summary>
	public static class Caching
	{
		static HashSet<string> sCached;
		static string file { get { return Path.Combine(Application.persistentDataPath, "bundle-cache.txt"); } }
		static HashSet<string> cached { get { return sCached ?? (sCached = new HashSet<string>(File.Exists(file) ? File.ReadAllLines(file) : new string[0])); } }

		public static bool ready { get { return true; } }
		public static bool IsVersionCached(string url, int version) { return cached.Contains(version + " " + url); }
		internal static void Remember(string url, int version)
		{
			if (cached.Add(version + " " + url)) File.AppendAllLines(file, new[] { version + " " + url });
		}
		internal static void Forget() { sCached = null; }
	}
}
