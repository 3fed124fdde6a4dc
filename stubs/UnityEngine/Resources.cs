// Part of the Unity engine stand-in: Resources (text files, prefab files and blank placeholder art under
// <AppContext.BaseDirectory>/Resources) and the asset types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		internal static string root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>A TextAsset from &lt;path&gt;.* ; a GameObject built from &lt;path&gt;.prefab (lines naming its root
		/// component types); a component from that prefab; any other asset a blank placeholder named after the path.</summary>
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + "|" + path;
			Object o;
			if (sCache.TryGetValue(key, out o) && o != null) return o;
			string file = Path.Combine(root, path);
			string name = Path.GetFileName(path);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || (type == typeof(Object) && File.Exists(file + ".prefab")))
			{
				GameObject g = type == typeof(GameObject) || type == typeof(Object) ? Prefab(file + ".prefab", name) : Load<GameObject>(path);
				o = g == null || type == typeof(GameObject) || type == typeof(Object) ? g : (Object)g.GetComponent(type);
			}
			else if (type == typeof(TextAsset) || type == typeof(Object))
			{
				string dir = Path.GetDirectoryName(file);
				if (Directory.Exists(dir))
					foreach (string f in Directory.GetFiles(dir, name + ".*"))
						if (Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".prefab") && !f.EndsWith(".meta"))
						{
							o = new TextAsset(File.ReadAllBytes(f)) { name = name };
							break;
						}
			}
			else o = Engine.Placeholder(type, name);
			if (o != null) sCache[key] = o;
			return o;
		}

		static GameObject Prefab(string file, string name)
		{
			if (!File.Exists(file)) return null;
			GameObject g = new GameObject(name);
			g.mAsset = true;
			g.mScene = null;
			foreach (string line in File.ReadAllLines(file))
			{
				string s = line.Trim();
				if (s.Length == 0 || s.StartsWith("#")) continue;
				if (Add(g, s, null) == null) Debug.LogError("Prefab " + file + ": no component type " + s);
			}
			return g;
		}

		/// <summary>Adds the component a line "Type" or "Type(a=1,b=NAME)" names, with those inspector values; null for no such type.</summary>
		internal static Component Add(GameObject g, string line, List<Component> chain)
		{
			int open = line.IndexOf('(');
			Type t = Engine.FindType(open < 0 ? line : line.Substring(0, open));
			if (t == null || !typeof(Component).IsAssignableFrom(t)) return null;
			Component c = g.Add(t, chain);
			Values(c, open < 0 ? "" : line.Substring(open + 1).TrimEnd(')'));
			return c;
		}

		/// <summary>Inspector values "a=1,b=NAME,c=1 2" set on the component: numbers, enum names, bools, strings, arrays of them.</summary>
		internal static void Values(Component c, string list)
		{
			foreach (string pair in list.Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = pair.Split('=', 2);
				FieldInfo f = Array.Find(Engine.Serialized(c.GetType()), x => x.Name == kv[0].Trim());
				string v = kv.Length > 1 ? kv[1].Trim() : "";
				if (f == null) Debug.LogError("Prefab: no field " + kv[0] + " on " + c.GetType());
				else if (!f.FieldType.IsArray) f.SetValue(c, Value(f.FieldType, v));
				else
				{
					string[] each = v.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					Array a = Array.CreateInstance(f.FieldType.GetElementType(), each.Length);
					for (int i = 0; i < each.Length; i++) a.SetValue(Value(a.GetType().GetElementType(), each[i]), i);
					f.SetValue(c, a);
				}
			}
		}

		static object Value(Type t, string v)
		{
			return t.IsEnum ? Enum.Parse(t, v, true) : Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		internal static void Forget() { sCache.Clear(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] mBytes;
		TextAsset() { mBytes = new byte[0]; }
		internal TextAsset(byte[] bytes) { mBytes = bytes; }
		/// <summary>The UTF-8 text without a byte-order mark.</summary>
		public string text { get { return Encoding.UTF8.GetString(mBytes).TrimStart('\uFEFF'); } }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object { }

	/// <summary>A blank texture: no pixels are kept.</summary>
	public class Texture2D : Texture
	{
		Texture2D() { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { }
		public void Apply() { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { }
		public static RenderTexture active { get; set; }
	}

	public sealed class Sprite : Object
	{
		Texture2D mTexture;
		public Rect rect { get; private set; }
		public Texture2D texture { get { return mTexture ?? (mTexture = new Texture2D(1, 1, TextureFormat.RGB24, false) { name = name }); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { mTexture = texture, rect = rect, name = texture == null ? "" : texture.name };
		}
	}

	public sealed class AudioClip : Object
	{
		/// <summary>The stand-in length of every clip, in seconds (no sound data is kept).</summary>
		public float length { get { return 60f; } }
	}
}
