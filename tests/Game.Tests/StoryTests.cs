/*
 * Story tests, each starting at the hub from a fresh copy of a stored first launch. Story saves a
 * day, part and line for a man, and Start picks that man in the man select. Pass, Choose and Yes
 * tap and then wait for the next line or popup to settle. Assertions read the current EpisodeScene
 * through Ep and the points kept by CharacterManager, so they see the state after each step.
 */
using UnityEngine;
using Xunit;

/// <summary>The story: hero choice, cover, episodes, choices, charm check, special date, endings.
/// Later days are set up with the game's own save call (SetDayPartLine) at the hub; stars with the userStar setter.</summary>
public class StoryTests
{
	/// <summary>A later launch to the hub of a player who has just named the heroine "Anna Lee".</summary>
	static void Hub()
	{
		// Copy plays the first launch once and hands each call a fresh copy of its files. Each
		// test then relaunches on its own storage.
		Room.Reenter(Room.Copy());
	}

	static UserInfoManager User => Singleton<UserInfoManager>.Instance;
	/// <summary>
	/// Found anew on each use, so it reaches the episode now playing.
	/// </summary>
	static EpisodeScene Ep => UnityEngine.Object.FindObjectsOfType(typeof(EpisodeScene)).Cast<EpisodeScene>().First();
	static string Ment => Ep.mentLabel.text;
	static int Point(CHARACTERS _chr) => Singleton<CharacterManager>.Instance.GetProfile(_chr).point;
	/// <summary>
	/// Each line is given 2.5 seconds to play before the test reads it.
	/// </summary>
	static void Pass() { Player.Tap("EpisodeScene.OnPass"); Player.Wait(2.5f); }
	/// <summary>
	/// Builds the tap on the choice with that number and type, for example Select(num=0,type=CASH)
	/// for a paid choice.
	/// </summary>
	static void Choose(int _num, string _type = "NORMAL") { Player.Tap($"EpisodeScene.OnSelect Select(num={_num},type={_type})"); Player.Wait(1f); }
	static void Yes() { Player.Tap("PopupLayer.OnPopupEvent"); Player.Wait(1f); }

	/// <summary>Story from the hub at that saved "day#part#line".</summary>
	static void Story(string _dayPartLine, CHARACTERS _man = CHARACTERS.WOOBIN)
	{
		// "14#1#0" splits into day "14", part "1" and line "0". These are saved for the man before
		// the story tap, so the episode starts there.
		string[] d = _dayPartLine.Split('#');
		User.SetDayPartLine(_man, d[0], d[1], d[2]);
		Player.Tap("WaitScene.OnStory");
		Start(_man);
		Game.InScene("EpisodeScene");
	}

	/// <summary>In the man list, steps the arrow until that man's card takes taps, then taps it.</summary>
	static void Start(CHARACTERS _man)
	{
		Game.InScene("ManSelectScene");
		while (Game.On<AcrylicInfo>(a => a.chr == _man).GetComponent<UIButton>()?.enabled != true) Player.Tap("OnDirSelect(dir=Right).OnDir");
		Player.Tap("ManSelectScene.OnEpisodeStart " + _man);
	}

	[Fact]
	public void StoryStartShowsTheDaysCoverForThreeSecondsThenTheEpisode()
	{
		Hub();
		Player.Tap("WaitScene.OnStory");
		Game.InScene("ManSelectScene");
		// Before the arrow moves, HAEJIN's card is off and cannot be tapped.
		Assert.Contains("AcrylicInfo(chr=HAEJIN) is off", Assert.Throws<System.InvalidOperationException>(() => Player.Tap("ManSelectScene.OnEpisodeStart HAEJIN")).Message);
		Start(CHARACTERS.HAEJIN);
		Game.Until(() => Game.Scene == "CoverScene");
		// The cover shows the day's track title and the man's body sprite half a second after it
		// opens.
		Player.Wait(0.5f);
		Assert.Contains("trackTitle0: \"The First Day\"", Player.Show());
		Assert.Contains("spriteBody: [b2_body_1]", Player.Show());
		Assert.Equal("TRACK 0", BaseScene.Instance.titleLabel.text);
		Player.Wait(2f);
		// At 2.5 seconds the cover is still showing, and only after that does the episode begin.
		Assert.Equal("CoverScene", Game.Scene);
		Game.InScene("EpisodeScene");
		Assert.Equal("First day of the new term. The school gate is crowded with students.", Ment);
		Assert.Equal("bg_11", Ep.backGroundImg.sprite2D.name);
		// Starting from a man's card makes him the attacked man.
		Assert.Equal(CHARACTERS.HAEJIN, User.attackMan);
		Game.NoErrors();
	}

	[Fact]
	public void ReadingDayOneShowsNamesFacesAChoiceAndAPhoneChatAndItsLastLineEndsTheDay()
	{
		Hub();
		Story("1#1#0");
		// The skip button is hidden until the man's ending has been seen, as the back-and-skip
		// test shows.
		Assert.False(Ep.skipBtn.activeSelf);
		Pass();
		Assert.Equal("Anna", Ep.nameLabel.text);
		Player.Tap("EpisodeScene.OnPass");
		// The shake effect is enabled right after the tap, before the line's wait.
		Assert.True(Ep.shake.enabled);
		Player.Wait(2.5f);
		Assert.Equal("Woobin", Ep.nameLabel.text);
		string show = Player.Show();
		// The heroine's and Woobin's faces are both on screen together.
		Assert.Contains("spriteFace0: [g1_face_1_2]", show);
		Assert.Contains("spriteFace0: [b1_face_1_1]", show);
		Pass();
		Assert.Contains("mentLabel: \"Do we know each other?\"", Player.Show());
		Choose(2);
		Assert.Equal("Not yet. But I have a feeling we will.", Ment);
		// Choice 2 on day one gives Woobin 5 points.
		Assert.Equal(5, Point(CHARACTERS.WOOBIN));
		Pass();
		Assert.Equal("bg_63", Ep.backGroundImg.sprite2D.name);
		Pass();
		Pass();
		// The phone chat layer shows during its lines and hides again two passes later.
		Assert.True(Ep.mobileMessageManager.gameObject.activeSelf);
		show = Player.Show();
		Assert.Contains("mobileTimeLabel: \"08:40 PM\"", show);
		Assert.Contains("messageLabel: \"No harm done. See you tomorrow?\"", show);
		Pass();
		Pass();
		Assert.False(Ep.mobileMessageManager.gameObject.activeSelf);
		Assert.Equal("What a strange first day...", Ment);
		Pass();
		Game.InScene("WaitScene");
		// The last line ends the day: the saved line moves to the start of day 2 and the room
		// shows DAY 2.
		Assert.Equal("2#1#0", User.GetDayPartLine(CHARACTERS.WOOBIN));
		Assert.Contains("dayLabel: \"DAY 2\"", Player.Show());
		Player.Tap("PackageLayer.OnClose");
		// After the daily offer, the draw popup that a finished day brings opens.
		Assert.True(Game.Open<DrawPopupLayer>());
		Game.NoErrors();
	}

	[Fact]
	public void LaterDaysShowAMinicutFadesAnItemCutAndAnIllustrationKeptAsSeen()
	{
		Hub();
		Story("2#1#0");
		Pass();
		Pass();
		Assert.True(Game.Open<MinicutLayer>());
		Assert.Equal("b1_mini_1", Ep.minicutLayer.minicut.sprite2D.name);
		// Seeing the minicut records it as seen under number 2.
		Assert.True(User.SawIllustOrMinicut(2));
		Pass();
		Assert.False(Game.Open<MinicutLayer>());
		Choose(0);
		Player.Tap("EpisodeScene.OnPass");
		Player.Wait(0.3f);
		// 0.3 seconds after the tap the fade covers the line change. About two seconds later it
		// has gone and the next line shows.
		Assert.True(Ep.fade.activeSelf);
		Assert.Equal("The sun sets while we talk.", Ment);
		Player.Wait(2f);
		Assert.False(Ep.fade.activeSelf);
		Assert.Equal("Time flies when I'm with him.", Ment);
		Pass();
		Game.InScene("WaitScene");
		Story("4#1#0");
		Pass();
		Pass();
		Assert.True(Game.Open<ItemMinicutLayer>());
		Assert.Equal("item_4_EN", Ep.itemMinicutLayer.itemMinicut.sprite2D.name);
		// Back with Yes leaves the episode for the man select, from which back returns to the
		// room.
		Player.Tap("EpisodeScene.BackPressed");
		Yes();
		Game.InScene("ManSelectScene");
		Player.Tap("ManSelectScene.BackPressed");
		Game.InScene("WaitScene");
		Story("6#1#0");
		Pass();
		Pass();
		Assert.Contains("illustImg: [b1_illust_1]", Player.Show());
		// The illustration on day 6 is recorded as seen under number 7.
		Assert.True(User.SawIllustOrMinicut(7));
		Pass();
		Assert.Equal("Look up. You can see the first star.", Ment);
		Player.Tap("IllustLayer.OnBack");
		Assert.True(Ep.selectLayer.normalSelect.activeSelf);
		Assert.DoesNotContain("illustImg", Player.Show());
		Assert.True(BaseScene.Instance.topUI.activeSelf && BaseScene.Instance.copyRights.activeSelf);
		Player.Tap("TopBarManager.OnBack");
		Assert.Contains("detail: \"Leave this episode?\"", Player.Show());
		Game.NoErrors();
	}

	[Fact]
	public void BackAsksBeforeLeavingAndSkipShowsOnlyAfterThatMansEnding()
	{
		Hub();
		Story("2#1#0");
		Player.Tap("EpisodeScene.BackPressed");
		Assert.Contains("detail: \"Leave this episode?\"", Player.Show());
		// Closing the question stays in the episode.
		Player.Tap("PopupLayer.OnClose");
		Assert.Equal("EpisodeScene", Game.Scene);
		Player.Tap("EpisodeScene.BackPressed");
		Yes();
		Game.InScene("ManSelectScene");
		Player.Tap("ManSelectScene.BackPressed");
		Game.InScene("WaitScene");
		// Marks an ending as seen. The next episode then shows the skip button, and skipping jumps
		// ahead.
		Prefs.Save("endingView", "1");
		Story("2#1#0");
		Assert.True(Ep.skipBtn.activeSelf);
		Player.Tap("EpisodeScene.OnSkip");
		Assert.Contains("mentLabel: \"Only if you're paying.\"", Player.Show());
		Game.NoErrors();
	}

	[Fact]
	public void ThePaidChoiceCosts1000StarsAndIsRefusedWithoutThem()
	{
		Hub();
		Story("3#1#0");
		Pass();
		Choose(0, "CASH");
		// A paid choice asks to confirm the 1000-star price first. Without stars it is refused,
		// and the paid choice stays on screen.
		Assert.Contains("detail: \"Pick this choice for 1000 stars?\"", Player.Show());
		Yes();
		Assert.Contains("title: \"Not enough stars\"", Player.Show());
		Player.Tap("PopupLayer.OnClose");
		Assert.True(Ep.selectLayer.cashSelect.activeSelf);
		User.userStar = 1500;
		Choose(0, "CASH");
		Yes();
		// 1500 stars become 500, the paid branch plays, Woobin reaches 15 points and the choice is
		// recorded as "1_3".
		Assert.Equal(500, User.userStar);
		Assert.Equal("The Ferris wheel stops at the very top.", Ment);
		Assert.Equal(15, Point(CHARACTERS.WOOBIN));
		Assert.True(User.HasSelect("1_3"));
		Game.NoErrors();
	}

	[Fact]
	public void TheHintSheetCosts2000StarsAndVideoHintsStopAtFiveAMan()
	{
		Hub();
		// Presets 4 of the 5 video hints for "1", so one more video reaches the limit.
		User.BuyVedioHint("1", 4);
		Story("2#1#0");
		Pass();
		Pass();
		Pass();
		Player.Tap("SelectLayer.OnVideoHint");
		Assert.Contains("videoCount: \"4/5\"", Player.Show());
		Player.Tap("VideoHintLayer.OnVideoView");
		// The video closes its layer, marks 5/5 and lights the first choice's hint animation.
		Assert.False(Game.Open<VideoHintLayer>());
		Assert.Contains("HINT[-] [4da5ffFF]5/5", Ep.selectLayer.hintLabel.text);
		Assert.True(Ep.selectLayer.normalSelectItems[0].GetComponent<Animation>().IsPlaying("Select_Hint_On_Anim"));
		Player.Tap("SelectLayer.OnVideoHint");
		// At 5/5 the video hint no longer opens its layer.
		Assert.False(Game.Open<VideoHintLayer>());
		Choose(0);
		Pass();
		Pass();
		Game.InScene("WaitScene");
		Story("4#1#0");
		Pass();
		Pass();
		Pass();
		Player.Tap("SelectLayer.OnHint");
		Assert.True(Game.Open<AnswerSheetLayer>());
		Player.Tap("AnswerSheetLayer.OnBuyToSheet");
		Assert.Contains("title: \"Not enough stars\"", Player.Show());
		Assert.False(User.HasHint("1"));
		Player.Tap("PopupLayer.OnClose");
		User.userStar = 2000;
		Player.Tap("SelectLayer.OnHint");
		Player.Tap("AnswerSheetLayer.OnBuyToSheet");
		// The sheet costs 2000, taking 2000 to 0. It lights the second choice's hint and hides the
		// video hint button.
		Assert.Equal(0, User.userStar);
		Assert.True(User.HasHint("1"));
		Assert.True(Ep.selectLayer.normalSelectItems[1].GetComponent<Animation>().IsPlaying("Select_Hint_On_Anim"));
		Assert.False(Ep.selectLayer.videoHintBtn.activeSelf);
		Game.NoErrors();
	}

	[Fact]
	public void LeavingACharmCheckToRaiseCharmResumesAtTheCheckAndEnoughCharmGoesOnToPartThree()
	{
		Hub();
		Story("12#1#0");
		Pass();
		// The charm check on day 12 needs 60 charm.
		Assert.Contains("needPointLabel: \"Needed: 60\"", Player.Show());
		Player.Tap("EventSelectLayer.OnPointUp");
		Game.InScene("WaitScene");
		// Leaving to raise charm saves the line one past the start, so the next story start
		// resumes at the check.
		Assert.Equal("12#1#1", User.GetDayPartLine(CHARACTERS.WOOBIN));
		Singleton<CharacterManager>.Instance.AddPoint(CHARACTERS.HEROINE, 60);
		// The story tap here goes straight to the cover without passing the man select.
		Player.Tap("WaitScene.OnStory");
		Game.Until(() => Game.Scene == "CoverScene");
		Game.InScene("EpisodeScene");
		Assert.Contains("curPointLabel: \"Yours: 60\"", Player.Show());
		Player.Tap("EventSelectLayer.OnEventPass");
		Assert.Equal("Thanks for coming. Enjoy the show.", Ment);
		// Passing the check with 60 charm plays part three, takes Woobin to 20 points and clears
		// eventCheckStoryKey.
		Assert.Equal(20, Point(CHARACTERS.WOOBIN));
		Assert.False(Prefs.Load<bool>("eventCheckStoryKey"));
		Game.NoErrors();
	}

	[Fact]
	public void TooLittleCharmGoesThroughTheLackNoticeToPartTwo()
	{
		Hub();
		Story("5#1#0");
		Pass();
		// With no charm, passing leads through the lack notice into part two.
		Assert.Contains("curPointLabel: \"Yours: 0\"", Player.Show());
		Player.Tap("EventSelectLayer.OnEventPass");
		Assert.True(Game.Open<LackAttractiveLayer>());
		Player.Tap("LackAttractiveLayer.OnPass");
		Assert.Equal("Don't worry. Next time we'll get in for sure.", Ment);
		// Part two is saved as "5#2#0", and Woobin gains no points.
		Assert.Equal("5#2#0", User.GetDayPartLine(CHARACTERS.WOOBIN));
		Assert.Equal(0, Point(CHARACTERS.WOOBIN));
		Game.NoErrors();
	}

	[Fact]
	public void TheSpecialDateWithoutTheCoupleLookSellsItForStarsThenGoesToPartThree()
	{
		Hub();
		Story("14#1#0");
		Pass();
		Assert.True(Ep.specialDateLayer.gameObject.activeSelf);
		Player.Tap("SpecialDateLayer.OnPresent");
		// The couple look costs 3000. 5000 stars become 2000, and both items, 150 and 310, are
		// owned.
		Assert.Contains("price: \"3000\"", Player.Show());
		Player.Tap("DateBuyLayer.OnBuy");
		Assert.Contains("title: \"Not enough stars\"", Player.Show());
		Player.Tap("PopupLayer.OnClose");
		User.userStar = 5000;
		Player.Tap("SpecialDateLayer.OnPresent");
		Player.Tap("DateBuyLayer.OnBuy");
		Assert.Equal(2000, User.userStar);
		Assert.True(User.IsPossessItem(150) && User.IsPossessItem(310));
		// The purchase makes Woobin the couple look's man and goes on to part three with 30
		// points.
		Assert.Equal(CHARACTERS.WOOBIN, User.coupleLook);
		Assert.Equal("We really look like a couple now.", Ment);
		Assert.Equal(30, Point(CHARACTERS.WOOBIN));
		Game.NoErrors();
	}

	[Fact]
	public void TheSpecialDateGoesToPartThreeWornAsksToWearWhenOwnedAndPartTwoWhenPassed()
	{
		Hub();
		Story("14#1#0");
		Pass();
		// Passing the date with Yes plays part two and hides the date layer.
		Player.Tap("SpecialDateLayer.OnPassPopup");
		Yes();
		Assert.Equal("That's okay. Maybe another time.", Ment);
		Assert.False(Ep.specialDateLayer.gameObject.activeSelf);
		Pass();
		Pass();
		Game.InScene("WaitScene");
		User.PossessItem(150);
		User.PossessItem(310);
		Story("14#1#0");
		Pass();
		// Owning both items, the date asks to wear them instead of selling them.
		Assert.Contains("detail: \"Wear the couple outfit for this date?\"", Player.Show());
		Yes();
		Assert.Equal("We really look like a couple now.", Ment);
		Assert.Equal(CHARACTERS.WOOBIN, User.coupleLook);
		Game.AlertGone();
		Pass();
		Pass();
		Game.InScene("WaitScene");
		Story("14#1#0");
		Pass();
		// Once the couple look is set, the date goes straight to part three with no question.
		Assert.Equal("We really look like a couple now.", Ment);
		Assert.Equal(30, Point(CHARACTERS.WOOBIN));
		Game.NoErrors();
	}

	[Fact]
	public void TheLastDayEndsTheStoryRecordsTheFriendEndingAndGoesBackToDayOneAndTheTitle()
	{
		Hub();
		// 40 points for Woobin before the last day. The result is the friend ending, not the happy
		// one.
		Singleton<CharacterManager>.Instance.AddPoint(CHARACTERS.WOOBIN, 40);
		Story("16#1#0");
		Assert.Equal("Ending", BaseScene.Instance.titleLabel.text);
		Pass();
		Pass();
		// Two lines in, "The End" asks to finish. Yes goes back to the title.
		Assert.Contains("title: \"The End\"", Player.Show());
		Yes();
		Game.InScene("TitleScene");
		Assert.True(User.SawFriendEnding("1") && User.SawEnding("1") && !User.SawHappyEnding("1"));
		// The ending counts mission 6 once and adds the "11_05" entry to the feed.
		Assert.Equal(1, Singleton<MissionManager>.Instance.GetMissionCount(6));
		Assert.Contains("11_05#", Prefs.Load<string>("SNSDataListKey"));
		// After the ending, Woobin's story restarts at day one with 0 points, and the prologue is
		// marked unfinished.
		Assert.Equal("1#1#0", User.GetDayPartLine(CHARACTERS.WOOBIN));
		Assert.Equal(0, Point(CHARACTERS.WOOBIN));
		Assert.False(User.isFinishPrologue);
		Game.NoErrors();
	}

	[Fact]
	public void EndingSelectOffersTheCoupleEndingOnlyWithFullAffection()
	{
		Hub();
		Player.Tap("WaitScene.OnEnding");
		Game.InScene("EndingSelectScene");
		Player.Tap("EndingButton(type=FRIEND).OnEndingView");
		Assert.Contains("Friend ending", Player.Show());
		Player.Tap("PopupLayer.OnClose");
		// The couple ending's button is off at first. The friend ending only shows its popup.
		Assert.Contains("buttonCol is off", Assert.Throws<System.InvalidOperationException>(() => Player.Tap("EndingButton(type=COUPLE).OnEndingView")).Message);
		Player.Tap("EndingSelectScene.BackPressed");
		Game.InScene("WaitScene");
		// With 80 points added, the couple ending opens and plays its episode.
		Singleton<CharacterManager>.Instance.AddPoint(CHARACTERS.WOOBIN, 80);
		Player.Tap("WaitScene.OnEnding");
		Game.InScene("EndingSelectScene");
		Player.Tap("EndingButton(type=COUPLE).OnEndingView");
		Yes();
		Game.InScene("EpisodeScene");
		Assert.Equal("I have been passing the ball to you since day one. I like you.", Ment);
		Pass();
		Player.Tap("IllustLayer.OnBack");
		Yes();
		Game.InScene("TitleScene");
		Assert.True(User.SawHappyEnding("1"));
		// Finishing it records the happy ending, grants item 3001 and counts mission 7 once.
		Assert.True(User.IsPossessItem(3001));
		Assert.Equal(1, Singleton<MissionManager>.Instance.GetMissionCount(7));
		Game.NoErrors();
	}
}
