/*
 * Drives the game end to end from the title screen and checks the results: cloud login and
 * restore, daily attendance, the timed event, settings, promotion codes, ads, menu gates and the
 * back button. Each test starts in one of two ways. FirstRun is a new install that goes through
 * the permission and login layers. Title launches a prepared player from Room.Copy(). Both return
 * the prefs folder, and a test passes it back to Game.Launch to start the same install again.
 * Tests delete or copy cloudsave.txt and playerprefs.json in that folder to model a reinstall or
 * another phone, and every test ends with Game.NoErrors.
 */
using UnityEngine;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// The attendance layer's claim button; several tests tap it to take the day's reward before
	/// checking later days.
	/// </summary>
	const string ATTEND = "AttendanceLayer.OnReward";

	/// <summary>A first launch to the title, through the login layer's button (LoginLayer.OnCloud or OnGuest).</summary>
	static string FirstRun(string _login, string _prefs = null)
	{
		// A null _prefs starts a new install. An existing folder reuses its files, as the restore
		// test does after deleting playerprefs.json.
		_prefs = Game.Launch(_prefs);
		Game.Until(() => Game.Scene == "PermissionScene");
		Player.Tap("PermissionScene.OnAgree");
		Game.Until(() => Game.Open<LoginLayer>());
		Player.Tap(_login);
		// Only the guest path needs a second confirmation on GuestLayer.
		if (_login == "LoginLayer.OnGuest") Player.Tap("GuestLayer.OnGuest");
		// The one-second wait lets the login settle before callers check the scene or popups.
		Player.Wait(1f);
		return _prefs;
	}

	/// <summary>A later launch, at the title, of a player who has the resources, saw the prologue and named the heroine "Anna Lee".</summary>
	static string Title()
	{
		// Launching from Room.Copy() rather than null puts the player past the first-run layers,
		// straight at the title.
		string prefs = Game.Launch(Room.Copy());
		Game.InScene("TitleScene");
		return prefs;
	}

	static void Code(string _code)
	{
		// Starts from Game.AlertGone so each code is entered with no earlier result alert showing.
		Game.AlertGone();
		Player.Type("PromotionCodeLayer.codeInput " + _code);
		Player.Tap("PromotionCodeLayer.OnCodeCompare");
		// A short wait lets the result alert appear before the caller reads it with Player.Show.
		Player.Wait(0.2f);
	}

	[Fact]
	public void GoogleLoginOnFirstRunUploadsTheGameAndTheNextLaunchSignsInStraightToTheTitle()
	{
		string prefs = FirstRun("LoginLayer.OnCloud");
		Game.InScene("TitleScene");
		// cloudsave.txt exists right after the first cloud login, which shows the game was
		// uploaded.
		Assert.True(File.Exists(Path.Combine(prefs, "cloudsave.txt")));

		Game.Launch(prefs);
		bool asked = false;
		// asked is ORed on every poll, so a login layer that opens even briefly before the title
		// is caught.
		Game.Until(() => { asked |= Game.Open<LoginLayer>(); return Game.Scene == "TitleScene"; });
		Assert.False(asked);
		Assert.True(Singleton<CloudSaveManager>.Instance.IsLogin());
		Game.NoErrors();
	}

	[Fact]
	public void ASavedCloudCopyIsRestoredOnYesAndReplacedByTheLocalGameOnNo()
	{
		string prefs = Title();
		Player.Tap("TitleScene.OnSetting");
		Player.Tap("SettingLayer.OnCloudLogin");
		Player.Wait(0.5f);
		// The settings login button is hidden once the player is signed in.
		Assert.False(Game.On<SettingLayer>().btn.activeSelf);
		// saved keeps the cloud copy of the named player, so the No path below can be shown to
		// overwrite it.
		string cloud = Path.Combine(prefs, "cloudsave.txt"), saved = File.ReadAllText(cloud);

		// Reinstalled: the phone's storage is gone, the cloud copy is not.
		File.Delete(Path.Combine(prefs, "playerprefs.json"));
		FirstRun("LoginLayer.OnCloud", prefs);
		Assert.Contains("Saved data found", Player.Show());
		// Yes on the popup restores the cloud copy, which brings the heroine's first name back.
		Player.Tap("PopupLayer.OnPopupEvent");
		Game.InScene("TitleScene");
		Assert.Equal("Anna", CharacterManager.Instance.heroineFirstName);

		File.Delete(Path.Combine(prefs, "playerprefs.json"));
		FirstRun("LoginLayer.OnCloud", prefs);
		// Closing the popup keeps the new local game: the name is empty, and that game replaces
		// the cloud copy, so the file no longer matches saved.
		Player.Tap("PopupLayer.OnClose");
		Game.InScene("TitleScene");
		Assert.Equal("", CharacterManager.Instance.heroineFirstName);
		Assert.NotEqual(saved, File.ReadAllText(cloud));
		Assert.Equal(1, Prefs.Load<int>("loginFlagKey"));
		Game.NoErrors();
	}

	[Fact]
	public void RestoringFromTheSettingsReplacesTheWholeLocalGameItemsToo()
	{
		// google is a separate new install whose cloud copy holds a fresh game. prefs is the
		// prepared player, who then claims attendance and so owns item 115.
		string google = FirstRun("LoginLayer.OnCloud");
		Game.InScene("TitleScene");
		string prefs = Title();
		Player.Tap(ATTEND);
		// Waiting 3.5 seconds covers the attendance reward and the event alert that follows it, as
		// the event test also shows.
		Player.Wait(3.5f);
		Assert.True(UserInfoManager.Instance.IsPossessItem(115));
		// The same account's copy, made on another phone.
		File.Copy(Path.Combine(google, "cloudsave.txt"), Path.Combine(prefs, "cloudsave.txt"));
		Game.AlertGone();
		Player.Tap("TitleScene.OnSetting");
		Player.Tap("SettingLayer.OnCloudLogin");
		Player.Wait(0.5f);
		// Restoring the fresh copy clears the name, the stars and item 115, so the local game is
		// replaced rather than merged.
		Player.Tap("PopupLayer.OnPopupEvent");
		Game.InScene("TitleScene");
		Assert.Equal("", CharacterManager.Instance.heroineFirstName);
		Assert.Equal(0, UserInfoManager.Instance.userStar);
		Assert.False(UserInfoManager.Instance.IsPossessItem(115));
		Game.NoErrors();
	}

	[Fact]
	public void DailyAttendanceGivesTheDaysRewardOnceAndTheNextServerDayTheNextOne()
	{
		string prefs = FirstRun("LoginLayer.OnGuest");
		Game.InScene("TitleScene");
		// The open-box sprite marks the slot that can be claimed today, which is slot 0 on a first
		// run.
		Assert.Equal("21_btn_item_box_open", Game.On<AttendanceLayer>().rewards[0].bg.spriteName);
		// A day is claimed only through the layer's button: no slot takes a tap.
		Assert.Contains("btnCollider is off", Assert.Throws<System.InvalidOperationException>(() => Player.Tap("AttendanceReward(rewardCount=200).OnReward")).Message);
		Assert.Equal(0, UserInfoManager.Instance.userStar);
		// The log covers both the tap and the wait, to check that no sound was missing.
		string log = Game.Log(() => Player.Tap(ATTEND));
		Assert.True(Game.Open<AttendanceRewardLayer>());
		// Day one shows 100 on the reward layer; after 1.5 seconds its alert states the stars.
		Assert.Contains("goldLabel: \"100\"", Player.Show());
		log += Game.Log(() => Player.Wait(1.5f));
		Assert.Contains("detail: \"Attendance reward: 100 stars!\"", Player.Show());
		Assert.DoesNotContain("Audio item not found", log);
		Player.Wait(2f);
		Assert.False(Game.Open<AttendanceRewardLayer>());

		Game.Launch(prefs);
		Game.InScene("TitleScene");
		// A second launch on the same server day shows no attendance layer.
		Assert.False(Game.Open<AttendanceLayer>());

		Game.Launch(prefs);
		// timeOffset moves the server clock one day ahead, making this the next consecutive day.
		GameServer.timeOffset = TimeSpan.FromDays(1);
		Game.InScene("TitleScene");
		AttendanceReward[] days = Game.On<AttendanceLayer>().rewards;
		Assert.True(days[0].checkBg.activeSelf);
		Assert.Equal("21_btn_item_box_open", days[1].bg.spriteName);
		int stars = UserInfoManager.Instance.userStar;
		Player.Tap(ATTEND);
		// Day two gives a card, not stars: the star total is unchanged and exactly one of items
		// 2011 and 2012 is owned.
		Assert.Equal(stars, UserInfoManager.Instance.userStar);
		Assert.Single(new[] { 2011, 2012 }, UserInfoManager.Instance.IsPossessItem);
		Player.Wait(1.5f);
		Assert.Contains("detail: \"Attendance reward: Card: ", Player.Show());
		// After two claimed days the counter reads 3. The missed-day test reads 2 after a single
		// claim following a restart.
		Assert.Equal(3, Prefs.Load<int>("attendCountKey"));
		Game.NoErrors();
	}

	[Fact]
	public void AMissedDayStartsTheAttendanceAgainAtDayOne()
	{
		string prefs = FirstRun("LoginLayer.OnGuest");
		Game.InScene("TitleScene");
		Player.Tap(ATTEND);
		Game.Launch(prefs);
		// Two days ahead skips a day, so slot 0 is open again and its check mark is off.
		GameServer.timeOffset = TimeSpan.FromDays(2);
		Game.InScene("TitleScene");
		Assert.Equal("21_btn_item_box_open", Game.On<AttendanceLayer>().rewards[0].bg.spriteName);
		Assert.False(Game.On<AttendanceLayer>().rewards[0].checkBg.activeSelf);
		Player.Tap(ATTEND);
		// The restarted day one leaves the counter at 2, the same as one claim on a first run
		// would.
		Assert.Equal(2, Prefs.Load<int>("attendCountKey"));
		Game.NoErrors();
	}

	[Fact]
	public void TheCurrentTimeEventIsGivenOnceAfterTheAttendance()
	{
		string prefs = FirstRun("LoginLayer.OnGuest");
		Game.InScene("TitleScene");
		Player.Tap(ATTEND);
		Player.Wait(3.5f);
		Assert.Contains("300 stars have been added.", Player.Show());
		Assert.True(UserInfoManager.Instance.IsPossessItem(115));
		// 400 is day one's 100 stars plus the event's 300.
		Assert.Equal(400, UserInfoManager.Instance.userStar);

		Game.Launch(prefs);
		Game.InScene("TitleScene");
		Player.Wait(1f);
		// On relaunch no alert opens and the stars stay at 400, so the event is not given twice.
		Assert.False(Game.Open<AlertLayer>());
		Assert.Equal(400, UserInfoManager.Instance.userStar);
		Game.NoErrors();
	}

	[Fact]
	public void SettingsChangeTheNamesAndVolumesAndOpenThePages()
	{
		string prefs = Title();
		Player.Tap("TitleScene.OnSetting");
		// A blank first name and then a blank last name are each refused with their own alert. The
		// three-second waits let each alert close before the next input.
		Player.Type("SettingLayer.firstNameInput ");
		Player.Tap("SettingLayer.OnChangeUserFirstName");
		Assert.Contains("detail: \"Please enter a first name.\"", Player.Show());
		Player.Wait(3f);
		Player.Type("SettingLayer.lastNameInput ");
		Player.Tap("SettingLayer.OnChangeUserLastName");
		Assert.Contains("detail: \"Please enter a last name.\"", Player.Show());
		Player.Wait(3f);
		Assert.Equal("Anna", CharacterManager.Instance.heroineFirstName);
		Player.Type("SettingLayer.firstNameInput Mia");
		Player.Tap("SettingLayer.OnChangeUserFirstName");
		Assert.Contains("detail: \"Your name has been changed.\"", Player.Show());
		Game.AlertGone();
		// NGUI calls a slider's change handler with the slider.
		Player.Type("SettingLayer.bgmSlider 0.3");
		// The second word names the argument passed to the handler.
		Player.Tap("SettingLayer.OnBGMChange SettingLayer.bgmSlider");
		Player.Type("SettingLayer.sfxSlider 0.6");
		Player.Tap("SettingLayer.OnSFXChange SettingLayer.sfxSlider");
		string log = Game.Log(() => { Player.Tap("SettingLayer.OnUserInfoProcessing"); Player.Tap("SettingLayer.OnGuide"); });
		Assert.Contains("OpenURL: http://admin.provision.example/provision/provision.php?lang=en", log);
		Assert.Contains("OpenURL: http://news.notice.example/news_v1.0/api/notice/regView.ctv?appPackage=app&noticeId=d1db671cce96f958b24b613b26577451", log);

		Game.Launch(prefs);
		Game.InScene("TitleScene");
		// On relaunch the saved volumes are read back both from the audio category and from the
		// sliders, to three decimal places.
		Assert.Equal(0.3f, AudioController.GetCategory("Bgm").Volume, 3);
		Player.Tap("TitleScene.OnSetting");
		Assert.Contains("firstNameLabel: \"Mia\"", Player.Show());
		Assert.Equal(0.3f, Game.On<SettingLayer>().bgmSlider.value, 3);
		Assert.Equal(0.6f, Game.On<SettingLayer>().sfxSlider.value, 3);
		Game.NoErrors();
	}

	[Fact]
	public void APromotionCodeGivesItsStarsOnce()
	{
		Title();
		Player.Tap("TitleScene.OnPromotionCode");
		// Before any code is entered, the layer shows the coupon user ID and zero stars.
		Assert.Contains("Lebel_ID: \"ID: " + Singleton<CouponID>.Instance.UserID + "\"", Player.Show());
		Assert.Contains("starLabel: \"0\"", Player.Show());
		Code("STARS500");
		Assert.Contains("detail: \"500 stars have been added.\"", Player.Show());
		Assert.Contains("starLabel: \"500\"", Player.Show());
		Assert.Contains("goldLabel: \"500\"", Player.Show());
		Player.Wait(3f);
		// Using STARS500 a second time is refused, and the stars stay at 500.
		Code("STARS500");
		Assert.Contains("detail: \"This coupon code is not valid.\"", Player.Show());
		Assert.Equal(500, UserInfoManager.Instance.userStar);
		Game.NoErrors();
	}

	[Fact]
	public void EachCouponRewardKindIsGrantedAndAnUnknownOrEmptyCodeIsRefused()
	{
		Title();
		Player.Tap("TitleScene.OnPromotionCode");
		// An unknown code and an empty one both give the invalid-code alert and add no stars.
		foreach (string bad in new[] { "NOPE", "" })
		{
			Code(bad);
			Assert.Contains("detail: \"This coupon code is not valid.\"", Player.Show());
			Player.Wait(3f);
		}
		Assert.Equal(0, UserInfoManager.Instance.userStar);
		// OUTFIT115 gives item 115 together with 150 stars.
		Code("OUTFIT115");
		Assert.True(UserInfoManager.Instance.IsPossessItem(115));
		Assert.Equal(150, UserInfoManager.Instance.userStar);
		Code("PREMIUM");
		// PREMIUM grants the first two couple items of that character and sets maidPackageKey.
		Assert.All(ItemManager.Instance.GetCoupleItemNum(CHARACTERS.HAYAN).Take(2), n => Assert.True(UserInfoManager.Instance.IsPossessItem(n)));
		Assert.True(Prefs.Load<bool>("maidPackageKey"));
		Code("HINTS");
		Assert.All(new[] { "1", "2", "3", "4", "5" }, m => Assert.True(UserInfoManager.Instance.HasHint(m)));
		// adDeleteKey stays false after HINTS and becomes true only with NOADS.
		Assert.False(Prefs.Load<bool>("adDeleteKey"));
		Code("NOADS");
		Assert.True(Prefs.Load<bool>("adDeleteKey"));
		Game.NoErrors();
	}

	[Fact]
	public void TheTitleShowsTheFrontAdFromTheSecondVisitAndNoAdsAfterTheirRemovalAndFreeStarsOpensTheStarShop()
	{
		// The first visit logs the main icon but no front ad; a later visit logs both.
		string first = Game.Log(() => { FirstRun("LoginLayer.OnGuest"); Game.InScene("TitleScene"); });
		Assert.DoesNotContain("front ad", first);
		Assert.Contains("main icon shown", first);

		string prefs = null;
		string later = Game.Log(() => prefs = Title());
		Assert.Contains("front ad", later);
		Assert.Contains("main icon shown", later);
		Player.Tap("TitleScene.OnStartEvnet");
		Assert.True(Game.Open<FreeChargeLayer>());
		Player.Tap("TitleScene.OnPromotionCode");
		Code("NOADS");

		// After NOADS the next launch logs neither the front ad nor the main icon.
		string free = Game.Log(() => { Game.Launch(prefs); Game.InScene("TitleScene"); });
		Assert.DoesNotContain("front ad", free);
		Assert.DoesNotContain("main icon shown", free);
		Game.NoErrors();
	}

	[Fact]
	public void StartGamePlaysBehindTheResourceGateAndOpensTheRoomPandoraAndMemory()
	{
		Title();
		Player.Tap("TitleScene.OnGameStart");
		// The prepared player has the resources and has seen the prologue, so start goes straight
		// to WaitScene.
		Game.InScene("WaitScene");
		foreach (string menu in new[] { "Pandora", "Memory" })
		{
			Title();
			// Each menu is entered from a fresh Title launch. Its log must hold no "not found"
			// entry, and each scene plays its own music.
			Assert.DoesNotContain("not found", Game.Log(() => { Player.Tap("TitleScene.On" + menu); Game.InScene(menu + "Scene"); }));
			Assert.Equal(menu == "Pandora" ? "bgm_box" : "bgm_usb", AudioController.GetCurrentMusic().audioID);
			Player.Tap("TopBarManager.OnBack");
			Game.InScene("TitleScene");
		}
		Game.NoErrors();
	}

	[Fact]
	public void WithoutResourcesTheMenusAskToDownloadAndWithoutThePrologueTheyPlayIt()
	{
		string prefs = FirstRun("LoginLayer.OnGuest");
		Game.InScene("TitleScene");
		Player.Tap("TitleScene.OnMemory");
		Assert.True(Game.Open<ResourcesPop>());
		Player.Tap("ResourcesPop.OnClose");
		Assert.False(Game.Open<ResourcesPop>());
		// Closing the download popup leaves the scene stack holding only the title.
		Assert.Equal(new[] { "TitleScene" }, BCSceneManager.Instance.sceneStack);
		Player.Tap("TitleScene.OnGameStart");
		Player.Tap("ResourcesPop.OnClick");
		Game.Until(() => Game.Scene == "BundleScene");
		// The bundle download gets up to 60 seconds before the prologue is expected.
		Game.Until(() => Game.Scene == "PrologueScene", 60f);

		// The resources kept, the prologue not seen: a menu plays it first.
		Game.Launch(prefs);
		Game.InScene("TitleScene");
		Player.Tap("TitleScene.OnPandora");
		Game.InScene("PrologueScene");
		Game.NoErrors();
	}

	[Fact]
	public void BackOnTheTitleQuitsWhenAdsAreRemoved()
	{
		Title();
		Player.Tap("TitleScene.OnPromotionCode");
		Code("NOADS");
		Player.Tap("PromotionCodeLayer.OnClose");
		Player.Tap("TopBarManager.OnBack");
		// With ads removed, the first back tap does not quit and the second one does.
		Assert.False(Engine.quitRequested);
		Player.Tap("TopBarManager.OnBack");
		Assert.True(Engine.quitRequested);
		Game.NoErrors();
	}

	[Fact]
	public void BackOnTheTitleWithAdsShowsTheEndAdSavesTheCloudCopyAndEndsTheGame()
	{
		string prefs = FirstRun("LoginLayer.OnCloud");
		Game.InScene("TitleScene");
		Player.Tap("TopBarManager.OnBack");
		// cloudsave.txt is deleted before the second back tap, so its return shows that the quit
		// path saves the cloud copy after the end ad.
		File.Delete(Path.Combine(prefs, "cloudsave.txt"));
		Assert.Contains("end ad", Game.Log(() => Player.Tap("TopBarManager.OnBack")));
		Assert.True(Engine.quitRequested);
		Assert.True(File.Exists(Path.Combine(prefs, "cloudsave.txt")));
		Game.NoErrors();
	}
}
