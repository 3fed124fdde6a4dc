// Part of the Unity engine stand-in: scenes without scene files. A scene named N is a root GameObject N
// holding the component of the class named N (or a plain BCScene when there is no such class).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	internal sealed class SceneData
	{
		public string name;
		public int index;
		public bool loaded = true;
	}

	public struct Scene
	{
		readonly SceneData d;
		internal Scene(SceneData data) { d = data; }
		public string name { get { return d == null ? null : d.name; } }
		public string path { get { return d == null ? null : "Assets/Scenes/" + d.name + ".unity"; } }
		public int buildIndex { get { return d == null ? -1 : d.index; } }
		public bool IsValid() { return d != null && d.loaded; }
		public int rootCount { get { return GetRootGameObjects().Length; } }
		/// <summary>The scene's root objects, in creation order.</summary>
		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> r = new List<GameObject>();
			if (d != null)
				foreach (GameObject g in Engine.objects)
					if (!g.mDestroyed && g.mScene == d && g.transform.parent == null) r.Add(g);
			return r.ToArray();
		}
		public static bool operator ==(Scene a, Scene b) { return a.d == b.d; }
		public static bool operator !=(Scene a, Scene b) { return a.d != b.d; }
		public override bool Equals(object o) { return o is Scene && (Scene)o == this; }
		public override int GetHashCode() { return d == null ? 0 : d.GetHashCode(); }
	}

	public static class SceneManager
	{
		internal static readonly List<SceneData> loaded = new List<SceneData>();
		internal static SceneData active;
		static readonly Dictionary<string, int> sIndex = new Dictionary<string, int>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		public static int sceneCount { get { return loaded.Count; } }
		public static Scene GetSceneAt(int index) { return new Scene(loaded[index]); }
		public static Scene GetActiveScene() { return new Scene(active); }

		/// <summary>Builds the scene at once. Single unloads the others and makes it active; Additive
		/// appends it (the first loaded scene stays active).</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			SceneData old = active;
			if (mode == LoadSceneMode.Single)
				foreach (SceneData s in loaded.ToArray()) Unload(s, false);
			int index;
			// Build indices come from the order in which names are first loaded, so the first gets
			// 0, and they are kept across reloads until Clear. Unity takes them from the build
			// list instead.
			if (!sIndex.TryGetValue(sceneName, out index)) sIndex[sceneName] = index = sIndex.Count;
			SceneData d = new SceneData { name = sceneName, index = index };
			loaded.Add(d);
			if (active == null) active = d;
			GameObject root = new GameObject(sceneName);
			root.mScene = d;
			// Any name loads here, with a fallback to BCScene or a bare root object. Unity refuses
			// a scene that has not been added to the build.
			System.Type t = Engine.FindType(sceneName);
			if (t == null || !typeof(Component).IsAssignableFrom(t)) t = Engine.FindType("BCScene");
			if (t != null && typeof(Component).IsAssignableFrom(t)) root.AddComponent(t);
			if (sceneLoaded != null) sceneLoaded(new Scene(d), mode);
			if (active != old && activeSceneChanged != null) activeSceneChanged(new Scene(old), new Scene(active));
		}

		/// <summary>Destroys the scene's objects at once; null when no scene of that name is loaded.</summary>
		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			// Unity refuses to unload the only loaded scene. Here that scene is unloaded too,
			// which leaves no active scene.
			SceneData d = loaded.Find(s => s.name == sceneName);
			if (d == null) { Debug.LogWarning("UnloadSceneAsync: scene is not loaded: " + sceneName); return null; }
			Unload(d, true);
			return new AsyncOperation();
		}
		public static bool UnloadScene(string sceneName) { return UnloadSceneAsync(sceneName) != null; }

		static void Unload(SceneData d, bool notify)
		{
			Scene s = new Scene(d);
			for (int pass = 0; pass < 5; pass++)
			{
				GameObject[] roots = s.GetRootGameObjects();
				if (roots.Length == 0) break;
				foreach (GameObject g in roots) Engine.Kill(g);
			}
			d.loaded = false;
			loaded.Remove(d);
			if (sceneUnloaded != null) sceneUnloaded(s);
			if (active != d) return;
			active = loaded.Count > 0 ? loaded[0] : null;
			if (notify && active != null && activeSceneChanged != null) activeSceneChanged(s, new Scene(active));
		}

		internal static void Clear()
		{
			foreach (SceneData d in loaded) d.loaded = false;
			loaded.Clear();
			active = null;
			sIndex.Clear();
		}
	}
}
