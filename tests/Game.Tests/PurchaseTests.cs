/*
 * Exercises earning and spending stars from the hub: the top bar, the star shop's ads, store
 * purchases, packages, restores, the offerwall and missions. Hub, which other test classes also
 * call, reenters on a fresh copy of one first play's storage, where the star count is 0. Every
 * star total below starts from that 0. Stars and See read the star count and the screen, and
 * Game.AlertGone is called wherever an alert would take the next tap.
 */
using Xunit;

public class PurchaseTests
{
	/// <summary>A later launch to the hub on a copy of one first play's storage.</summary>
	public static string Hub()
	{
		// Reentering a copy leaves the first play's storage unchanged for the next test.
		string prefs = Room.Copy();
		Room.Reenter(prefs);
		return prefs;
	}

	static int Stars => UserInfoManager.Instance.userStar;
	static void See(string _text) { Assert.Contains(_text, Player.Show()); }

	[Fact]
	public void TopBar()
	{
		Hub();
		Player.Tap("TopBarManager.OnStar");
		Assert.True(Game.Open<FreeChargeLayer>());
		// Back closes the shop; nothing used there, so the free offers are proposed.
		Player.Tap("TopBarManager.OnBack");
		Assert.False(Game.Open<FreeChargeLayer>());
		See("Want free stars? Try the free offers!");
		Player.Tap("PopupLayer.OnClose");
		Assert.False(Game.Open<PopupLayer>());

		Player.Tap("TopBarManager.OnFreeCharge AD_1");
		Assert.Equal(0, Stars);
		Player.Tap("TopBarManager.OnSocialEvent TWITTER_SHARE");
		See("Share the game on Twitter and get stars!");
		Player.Tap("SNSpopup.OnClick");
		Player.Wait(0.6f);
		See("goldLabel: \"60\"");
		See("You got 60 stars!");
		Game.AlertGone();
		// A second Twitter share opens no offer and pays nothing, so the 60 stars stay 60.
		Player.Tap("TopBarManager.OnSocialEvent TWITTER_SHARE");
		Player.Wait(1f);
		Assert.False(Game.Open<SNSpopup>());
		Assert.Equal(60, Stars);
		Game.NoErrors();
	}

	[Fact]
	public void SocialRewardsArePaidOncePerPlatformAndClosingTheOfferForfeitsIt()
	{
		Hub();
		Player.Tap("TopBarManager.OnSocialEvent TUMBLR");
		Player.Tap("SNSpopup.OnClose");
		Player.Tap("TopBarManager.OnSocialEvent TUMBLR");
		Player.Wait(1f);
		Assert.False(Game.Open<SNSpopup>());
		Assert.Equal(0, Stars);

		// A follow paid in the star shop is not paid again from the top bar.
		Player.Tap("TopBarManager.OnStar");
		Player.Tap("FreeChargeLayer.OnSocialEvent FACEBOOK_LIKE");
		Player.Wait(0.5f);
		Game.AlertGone();
		Player.Tap("TopBarManager.OnSocialEvent FACEBOOK_LIKE");
		Player.Wait(1f);
		Assert.False(Game.Open<SNSpopup>());
		Assert.Equal(60, Stars);
		Game.NoErrors();
	}

	[Fact]
	public void StarShop()
	{
		Hub();
		Player.Tap("TopBarManager.OnStar");
		Player.Tap("FreeChargeLayer.OnFreeCharge AD_1");
		Assert.Equal(0, Stars);
		// Five AD_5 videos pay 100 stars each, 5 × 100 = 500. A sixth is refused and the total
		// stays at 500.
		for (int i = 1; i <= 5; i++)
		{
			Player.Tap("FreeChargeLayer.OnFreeCharge AD_5");
			Game.AlertGone();
		}
		Assert.Equal(500, Stars);
		See("videoCount: \"5/5\"");
		See("starLabel: \"500\"");
		Player.Tap("FreeChargeLayer.OnFreeCharge AD_5");
		See("You watched all 5 videos today. Come back tomorrow!");
		Assert.Equal(500, Stars);
		Player.Tap("PopupLayer.OnClose");
		// Something was used: closing makes no offer.
		Player.Tap("FreeChargeLayer.OnClose");
		Assert.False(Game.Open<PopupLayer>());
		Game.NoErrors();
	}

	[Fact]
	public void Purchases()
	{
		Hub();
		Day7InappManager.paidForTests = true;
		Player.Tap("TopBarManager.OnStar");
		Player.Tap("FreeChargeLayer.OnBuy INAPP_2");
		// INAPP_2 takes 0 to 10000 without removing ads. INAPP_4 adds 36000 to reach 46000 and
		// turns ads off, both in memory and in the saved key.
		Assert.Equal(10000, Stars);
		Assert.False(UserInfoManager.Instance.isAdFree || Prefs.Load<bool>("adDeleteKey"));
		Player.Tap("FreeChargeLayer.OnBuy INAPP_4");
		Assert.Equal(46000, Stars);
		Assert.True(UserInfoManager.Instance.isAdFree && Prefs.Load<bool>("adDeleteKey"));
		Player.Tap("FreeChargeLayer.OnClose");

		Player.Tap("WaitScene.OnPackage");
		Player.Tap("PackageLayer.BuyPackage Star");
		// The star package adds 20000 and the answer sheet adds 5000, giving 66000 then 71000. The
		// sheet also unlocks hints 1 to 5.
		Assert.Equal(66000, Stars);
		Assert.True(Prefs.Load<bool>("starPacakageKey"));
		Player.Tap("PackageLayer.BuyPackage AnswerSheet");
		Assert.Equal(71000, Stars);
		Assert.True(Prefs.Load<bool>("inappHintKey"));
		Assert.All(new[] { "1", "2", "3", "4", "5" }, m => Assert.True(UserInfoManager.Instance.HasHint(m)));
		Game.NoErrors();
	}

	[Fact]
	public void ShareLayerAfterTheMaidPackage()
	{
		Hub();
		int points = CharacterManager.Instance.GetProfile(CHARACTERS.HEROINE).point;
		Day7InappManager.paidForTests = true;
		Player.Tap("WaitScene.OnPackage");
		Player.Tap("PackageLayer.BuyPackage Maid");
		// The maid package credits 33000 stars, 200 heroine points, items 140 and 1010, and the
		// couple look. It saves the ad key but leaves isAdFree false.
		Assert.Equal(33000, Stars);
		Assert.Equal(points + 200, CharacterManager.Instance.GetProfile(CHARACTERS.HEROINE).point);
		Assert.True(UserInfoManager.Instance.IsPossessItem(140) && UserInfoManager.Instance.IsPossessItem(1010));
		Assert.Equal(CHARACTERS.HAYAN, UserInfoManager.Instance.coupleLook);
		Assert.True(Prefs.Load<bool>("maidPackageKey") && Prefs.Load<bool>("adDeleteKey"));
		Assert.False(UserInfoManager.Instance.isAdFree);

		See("layers on WaitScene: PackageLayer, TwitterShareLayer");
		See("itemNameLabel: \"Maid couple\\nOutfit\"");
		See("mentLabel: \"We match perfectly!\"");
		// An alert called while the share layer is up is held back and shows only after the share
		// layer closes.
		PopupManager.Instance.CallAlert(string.Empty, "after the share", true, true, 1.5f, true);
		Player.Wait(1f);
		Assert.False(Game.Open<AlertLayer>());
		Player.Tap("TwitterShareLayer.OnClose");
		Assert.False(Game.Open<TwitterShareLayer>());
		Assert.DoesNotContain("Maid couple", Player.Show());
		See("detail: \"after the share\"");
		Game.NoErrors();
	}

	[Fact]
	public void ARestoreGrantsAPackageOnceAndAStarPackOnlyItsAdRemoval()
	{
		Hub();
		Day7InappManager.RestoreForTests("gs_glo_package_13000");
		Assert.Equal(33000, Stars);
		Assert.True(Prefs.Load<bool>("maidPackageKey") && Prefs.Load<bool>("Restore") && Prefs.Load<bool>("adDeleteKey"));
		Assert.Equal(CHARACTERS.HAYAN, UserInfoManager.Instance.coupleLook);
		// A second restore of the same package changes nothing. A star pack restore adds no stars
		// but turns ads off.
		Day7InappManager.RestoreForTests("gs_glo_package_13000");
		Assert.Equal(33000, Stars);
		Assert.False(UserInfoManager.Instance.isAdFree);
		Day7InappManager.RestoreForTests("gs_glo_star_11000");
		Assert.Equal(33000, Stars);
		Assert.True(UserInfoManager.Instance.isAdFree);
		Game.NoErrors();
	}

	[Fact]
	public void OfferwallRewardAndMissions()
	{
		Hub();
		Day7OfferwallAds.OfferwallSuccessForTests(150);
		See("You got 150 stars!");
		Game.Until(() => Player.Show().Contains("Mission complete: Free Charge"), 5f);
		Assert.True(Prefs.Load<bool>("missionCompleteKey"));
		Player.Wait(3f);
		Player.Tap("WaitScene.OnMission");
		Assert.True(Game.Open<MissionLayer>());
		// Opening the mission layer cleared the completion flag that the Free Charge mission had
		// set.
		Assert.False(Prefs.Load<bool>("missionCompleteKey"));
		See("missionName: \"Free Charge\"\n  count: \"1/1\"\n  reward0: \"50\"");
		See("missionName: \"Happy Ending\"\n  count: \"0/1\"\n  reward0: \"500\"");
		Player.Tap("Mission(missionNum=1).OnReward");
		See("You got 50 stars!");
		See("count: \"1/1\"");
		// The 150 offerwall stars plus the 50-star mission reward make 200.
		Assert.Equal(200, Stars);
		Mission mission = Game.On<Mission>(m => m.missionNum == 1);
		// The reward button gives way to the "received" mark: no second claim.
		Assert.False(mission.btns[1].activeSelf);
		Assert.True(mission.btns[2].activeSelf);
		Game.NoErrors();
	}

	/// <summary>A later launch on that storage, the server clock that many days on.</summary>
	static void Relaunch(string _prefs, int _days)
	{
		Game.Launch(_prefs);
		// The clock offset is set between the launch and the title. A call with 0 days checks a
		// restart on the same server day.
		GameServer.timeOffset = TimeSpan.FromDays(_days);
		Game.InScene("TitleScene");
	}

	[Fact]
	public void DailyMissionsStartAgainOnTheNextServerDayAndOthersKeepTheirState()
	{
		string prefs = Hub();
		Day7OfferwallAds.OfferwallSuccessForTests(10);
		MissionManager.Instance.AddMissionCount(5, 1);
		Game.AlertGone();
		Player.Tap("WaitScene.OnMission");
		Player.Tap("Mission(missionNum=1).OnReward");
		Game.AlertGone();
		Player.Tap("Mission(missionNum=5).OnReward");
		Relaunch(prefs, 0);
		Assert.True(MissionManager.Instance.GetMissionRewardComplete(1));
		// One server day on, daily mission 1 starts over at count 0 and unclaimed, while mission 5
		// keeps its count of 1 and its claim.
		Relaunch(prefs, 1);
		Assert.Equal(0, MissionManager.Instance.GetMissionCount(1));
		Assert.False(MissionManager.Instance.GetMissionRewardComplete(1));
		Assert.Equal(1, MissionManager.Instance.GetMissionCount(5));
		Assert.True(MissionManager.Instance.GetMissionRewardComplete(5));
		Game.NoErrors();
	}
}
