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

	/// <summary>Runs frames until no alert is up, nor one waiting its turn: its wall takes the taps beneath it.</summary>
	public static void AlertGone()
	{
		Until(() => !Open<AlertLayer>());
		Player.Wait(0.1f);
		if (Open<AlertLayer>()) AlertGone();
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

	/// <summary>The first active component of that type (that matches).</summary>
	public static T On<T>(Func<T, bool> _where = null) where T : Component
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().First(c => _where == null || _where(c));
	}

	/// <summary>What the game logs (ads, opened pages, cloud) while _act runs.</summary>
	public static string Log(Action _act)
	{
		TextWriter err = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try { _act(); } finally { Console.SetError(err); }
		return log.ToString();
	}

	public static void NoErrors()
	{
		Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors));
	}
}
