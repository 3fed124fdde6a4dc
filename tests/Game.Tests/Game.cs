using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launches the game as a player does (the example's start and taps) on a fresh engine.
/// </summary>
static class Game
{
	/// <summary>Starts the game with the given phone storage, or an empty one.</summary>
	public static string Launch(string _prefs = null)
	{
		Engine.Reset();
		_prefs ??= Directory.CreateTempSubdirectory("game-prefs").FullName;
		Environment.SetEnvironmentVariable("GAME_PREFS_DIR", _prefs);
		Player.Start();
		return _prefs;
	}

	public static string Scene => BCSceneManager.Instance.sceneStack.LastOrDefault();

	/// <summary>Runs frames until the condition holds, failing after that much game time.</summary>
	public static void Until(Func<bool> _done, float _seconds = 30f)
	{
		float end = Time.time + _seconds;
		while (!_done())
		{
			if (Time.time >= end) Assert.Fail("timed out; screen:\n" + Player.Show());
			Engine.Frame();
		}
	}

	/// <summary>Runs frames until that scene is current and its fade has ended.</summary>
	public static void InScene(string _scene)
	{
		Until(() => Scene == _scene);
		Player.Wait(2f);
	}

	public static bool Open<T>() where T : BCLayer
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Any(l => ((BCLayer)l).parentScene != null);
	}

	public static void NoErrors()
	{
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}
}
