// Stand-in for the Tapjoy Unity plugin's internals (UnityDependency, ApiBinding(Android), SceneCompat, TapjoyFunc, TapjoyRuntimeCallbacks): keeps what the plugin's Unity glue hands it; no SDK behind it.
using System.Collections.Generic;

namespace TapjoyUnity
{
	public delegate TResult TapjoyFunc<TResult>();
	public delegate TResult TapjoyFunc<T1, TResult>(T1 arg1);

	public abstract class TapjoyRuntimeCallbacks : UnityEngine.MonoBehaviour
	{
		public abstract string GetFyberUserId();
	}
}

namespace TapjoyUnity.Internal
{
	public abstract class ApiBinding
	{
		public static ApiBinding Current;
	}

	public class ApiBindingAndroid : ApiBinding
	{
		public static void Install()
		{
			if (Current == null) Current = new ApiBindingAndroid();
		}
	}
}

namespace TapjoyUnity.Internal.UnityCompat
{
	public struct SceneCompat
	{
		public readonly object scene;
		public readonly bool valid;
		public readonly int buildIndex;
		public readonly string name;
		public readonly string path;

		public SceneCompat(object scene, bool valid, int buildIndex, string name, string path)
		{
			this.scene = scene;
			this.valid = valid;
			this.buildIndex = buildIndex;
			this.name = name;
			this.path = path;
		}
	}

	// The scene functions the plugin reads through, and the scenes it has been told of.
	public static class UnityDependency
	{
		public static TapjoyFunc<int> sceneCount;
		public static TapjoyFunc<SceneCompat> GetActiveScene;
		public static TapjoyFunc<int, SceneCompat> GetSceneAt;
		public static TapjoyFunc<object, string> ToJson;
		public static SceneCompat activeScene;
		public static readonly List<SceneCompat> loadedScenes = new List<SceneCompat>();

		public static void OnActiveSceneChanged(SceneCompat oldScene, SceneCompat newScene) { activeScene = newScene; }
		public static void OnSceneLoaded(SceneCompat scene, int loadMode) { loadedScenes.Add(scene); }
		public static void OnSceneUnloaded(SceneCompat scene) { loadedScenes.RemoveAll(s => Equals(s.scene, scene.scene)); }
	}
}
