/*
 * Plays the first launch: the title, the bundle download, the prologue and the name entry, plus a
 * failing download and a download asked for after play. Server points the game at a changed
 * temporary copy of the server folder through GAME_SERVER_DIR. Dispose clears that variable after
 * each test, since xUnit makes and disposes one instance per test. ToPrologue returns the storage
 * folder so a test can launch again on it.
 */
using UnityEngine;
using Xunit;

/// <summary>The first play: bundle download, prologue, name and birthday entry.</summary>
public class FirstPlayTests : IDisposable
{
	public void Dispose()
	{
		// Without this, a server copy with a deleted or changed file would also serve the next
		// test, which runs after this one in the same process.
		Environment.SetEnvironmentVariable("GAME_SERVER_DIR", null);
	}

	[Fact]
	public void BundleDownloadShowsEachStepWithTipsThenThePrologueHasTheDownloadedMusic()
	{
		Room.Title();
		Player.Tap("TitleScene.OnGameStart");
		Player.Tap("ResourcesPop.OnClose");
		Assert.False(Game.Open<ResourcesPop>());
		Assert.Equal("TitleScene", Game.Scene);
		Player.Tap("TitleScene.OnGameStart");
		Player.Tap("ResourcesPop.OnClick");
		HashSet<string> seen = new HashSet<string>();
		// Each frame adds the step and tip lines then on screen. The set keeps one copy of each
		// line, so the counts below are of distinct lines.
		Game.Until(() => { seen.UnionWith(Player.Show().Split('\n').Where(l => l.Contains("process:") || l.Contains("detail:"))); return Game.Scene == "PrologueScene"; });
		Assert.Contains("  process: \"[D03B85FF]16[B6B6B6FF]/16\"", seen);
		Assert.True(seen.Count(l => l.Contains("detail: \"Tip:")) > 10);
		Game.InScene("PrologueScene");
		Assert.Equal("bgm_mobile", AudioController.GetCurrentMusic().audioID);
		Game.NoErrors();
	}

	// The backgrounds and the minicut come from the bundles as downloaded.
	[Fact]
	public void ProloguePlaysItsSixStagesWithBackgroundsAndMinicutFromTheBundles()
	{
		ToPrologue();
		Assert.Contains("backGroundImg: [1_prologue_bg_1_2]", Player.Show());
		PrologueScene prologue = (PrologueScene)UnityEngine.Object.FindObjectOfType(typeof(PrologueScene));
		HashSet<string> seen = new HashSet<string>();
		// Every 0.25 seconds of game time it records the background, minicut and text lines, then
		// taps whichever of the pass and talk buttons is enabled, until the scene changes. The
		// prologue gets 120 seconds instead of the 30-second default.
		Game.Until(() =>
		{
			Player.Wait(0.25f);
			if (Game.Scene != "PrologueScene") return true;
			seen.UnionWith(Player.Show().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("backGroundImg:") || l.StartsWith("minicut:") || l.StartsWith("mentLabel:")));
			if (prologue.passBtn.enabled) Player.Tap("PrologueScene.OnPass");
			else if (prologue.talkBtn.enabled) Player.Tap("PrologueScene.OnTalkPass");
			return false;
		}, 120f);
		Game.InScene("PansignScene");
		Assert.Subset(seen, new HashSet<string> { "backGroundImg: [bg_11]", "backGroundImg: [bg_63]", "backGroundImg: [prologue_bg]",
			"backGroundImg: [prologue_poster]", "minicut: [prologue_mini]", "mentLabel: \"But first... I should introduce myself properly.\"" });
		Assert.True(Singleton<UserInfoManager>.Instance.SawIllustOrMinicut(1));
		Game.NoErrors();
	}

	[Fact]
	public void NameEntryKeepsNameAndBirthdayAndASecondLaunchGoesFromTheCachedBundlesToTheHub()
	{
		string prefs = null;
		// Room.Enter runs inside Game.Log so the game's error-stream output during the first play
		// can be checked; prefs is assigned from within the lambda.
		Assert.Contains("first time prologue_end", Game.Log(() => prefs = Room.Enter()));
		Room.Reenter(prefs);
		Assert.Equal(new[] { "TitleScene", "WaitScene" }, BCSceneManager.Instance.sceneStack);
		Assert.Equal("Anna", Singleton<CharacterManager>.Instance.heroineFirstName);
		Assert.Equal("Lee", Singleton<CharacterManager>.Instance.heroineLastName);
		Assert.Equal("5/20", Singleton<CharacterManager>.Instance.GetProfile(CHARACTERS.HEROINE).birthday);
		Game.NoErrors();
	}

	[Fact]
	public void BackInThePrologueAsksToSkipAndNoStays()
	{
		ToPrologue();
		Player.Tap("PrologueScene.BackPressed");
		Assert.Contains("detail: \"Skip the prologue?\"", Player.Show());
		// Closing the popup declines the skip, and three seconds later the prologue is still
		// running.
		Player.Tap("PopupLayer.OnClose");
		Player.Wait(3f);
		Assert.Equal("PrologueScene", Game.Scene);
		Assert.False(Game.Open<PopupLayer>());
	}

	[Fact]
	public void NameEntryClampsTheBirthdayAndRefusesAnEmptyFieldSavingNothing()
	{
		ToPrologue();
		Player.Tap("PrologueScene.BackPressed");
		Player.Tap("PopupLayer.OnPopupEvent");
		Game.InScene("PansignScene");
		Assert.Contains("firstNameTitle: \"First name\"", Player.Show());
		// Out-of-range values are clamped: month 0 and day 32 become 1 and 31, and month 13 and
		// day 0 become 12 and 1.
		Room.Name("Anna", "Lee", "0", "32");
		Assert.Contains("month: \"1\"", Player.Show());
		Assert.Contains("day: \"31\"", Player.Show());
		Room.Name("", "Lee", "13", "0");
		Assert.Contains("month: \"12\"", Player.Show());
		Assert.Contains("day: \"1\"", Player.Show());
		Player.Tap("PansignEntry.OnEntry");
		Assert.Contains("detail: \"Please enter your name and birthday.\"", Player.Show());
		Player.Tap("PopupLayer.OnPopupEvent");
		Player.Wait(3f);
		Assert.Equal("PansignScene", Game.Scene);
		// The second entry carried Lee, but the refused entry saved no name and left the prologue
		// unfinished.
		Assert.NotEqual("Lee", Singleton<CharacterManager>.Instance.heroineLastName);
		Assert.False(Singleton<UserInfoManager>.Instance.isFinishPrologue);
	}

	[Fact]
	public void AFailedBundleDownloadAlertsThePlayerAndWithTheVersionListOutOfReachTheStoredListIsDownloaded()
	{
		Server(dir => File.Delete(Path.Combine(dir, "Minicut.assetBundle")));
		string prefs = ToPrologue(false);
		Game.Until(() => Player.Show().Contains("Network error"));
		Assert.Equal("BundleScene", Game.Scene);
		// Server copies from the untouched folder each time, so this copy has the minicut bundle
		// back and lacks only the version list.
		Server(dir => File.Delete(Path.Combine(dir, "VersionData.xml")));
		Game.Launch(prefs);
		Game.InScene("TitleScene");
		Player.Tap("TitleScene.OnGameStart");
		Player.Tap("ResourcesPop.OnClick");
		Game.InScene("PrologueScene");
		Game.NoErrors();
	}

	// After an ending the prologue is unfinished again; a download asked from the settings then goes back to the title.
	[Fact]
	public void AfterAnEndingADownloadAskedFromTheSettingsReturnsToTheTitle()
	{
		string prefs = Room.Enter();
		Singleton<UserInfoManager>.Instance.isFinishPrologue = false;
		// Each "<version>1" in the copied version list becomes "<version>2" before the relaunch
		// reads it.
		Server(dir => File.WriteAllText(Path.Combine(dir, "VersionData.xml"), File.ReadAllText(Path.Combine(dir, "VersionData.xml")).Replace("<version>1", "<version>2")));
		Game.Launch(prefs);
		Game.InScene("TitleScene");
		Player.Tap("TitleScene.OnSetting");
		Player.Tap("ResourcesPop.OnClick");
		Game.Until(() => Singleton<BundleDownload>.Instance.isBundleDownSuccess);
		// Once the download succeeds, the game returns to the title rather than the prologue, and
		// a second tap on the settings opens the settings layer.
		Game.InScene("TitleScene");
		Player.Tap("TitleScene.OnSetting");
		Assert.True(Game.Open<SettingLayer>());
		Game.NoErrors();
	}

	/// <summary>First launch to the title, then the download (and, when it succeeds, the prologue). Returns the prefs folder.</summary>
	static string ToPrologue(bool _wait = true)
	{
		string prefs = Room.Title();
		Player.Tap("TitleScene.OnGameStart");
		Player.Tap("ResourcesPop.OnClick");
		// _wait is false when the download is expected to fail, so the caller waits for the error
		// instead.
		if (_wait) Game.InScene("PrologueScene");
		return prefs;
	}

	/// <summary>Points the game server at a changed copy of its folder.</summary>
	static void Server(Action<string> _change)
	{
		string dir = Directory.CreateTempSubdirectory("server").FullName;
		// Only the top-level files of the server folder beside the test binaries are copied. The
		// change runs on the copy before the variable points at it.
		foreach (string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "server"))) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		_change(dir);
		Environment.SetEnvironmentVariable("GAME_SERVER_DIR", dir);
	}
}
