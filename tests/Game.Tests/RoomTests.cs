/*
 * Tests of the hub room as a relaunched game shows it. Each test plays a first launch into the
 * room, writes saves inside the callback given to Day, and relaunches on the same prefs folder. It
 * then checks labels, which layers are open and the text the game logged. The saves must come
 * between the two launches, because the relaunch reads them on arrival. Messages and Rows write
 * and read the SNS feed, and ReadToTheEnd passes an episode and returns to the room. Most tests
 * end with Game.NoErrors.
 */
using UnityEngine;
using Xunit;

/// <summary>The main room: arrival, SNS feed, album, favourites, hero poster and tip.
/// Later days are set up with the game's own save calls (the keys EpisodeEnd and the feed write) before a relaunch.</summary>
public class RoomTests
{
	/// <summary>
	/// Wait and User are properties, so each use reads the current instance. After Day they reach
	/// the objects of the relaunched game.
	/// </summary>
	static WaitScene Wait => WaitScene.Instance;
	static UserInfoManager User => Singleton<UserInfoManager>.Instance;

	/// <summary>A first launch to the room, the given saves, then a relaunch into the room; returns what the game logged.</summary>
	static string Day(Action _saves)
	{
		// Enter returns the temporary prefs folder. The first launch and the relaunch both use it,
		// which is how the saves reach the second launch.
		string prefs = Room.Enter();
		// The saves run in the first launch after it has reached WaitScene, so each one is written
		// into the shared folder before the relaunch reads it.
		_saves();
		// Only the relaunch is wrapped in Game.Log. The returned text therefore holds what the
		// second launch logged, and tests search it for "mid ad".
		return Game.Log(() => Room.Reenter(prefs));
	}

	/// <summary>Saves the feed's messages, oldest first, as the feed keeps them.</summary>
	static void Messages(params string[] _names)
	{
		// Tests that save packagePopupKey as true go straight to room taps. Tests that don't save
		// it meet PackageLayer first on arrival and close it, as the first two tests do.
		Prefs.Save("packagePopupKey", true);
		// Each entry is the name, a '#' and a date whose day is the index plus one. With
		// "draw_1","11_05","draw_5", "11_05" gets day 2, and the three entries are comma-joined in
		// the order given, oldest first.
		Prefs.Save("SNSDataListKey", string.Join(",", _names.Select((n, i) => n + "#2024. 5. " + (i + 1) + ".")));
	}

	/// <summary>
	/// Rows reads the one visible table, favourites or not, as "name: content" in child order.
	/// </summary>
	static string[] Rows(bool _favorite)
	{
		// Single throws unless exactly one SNSTable matches. The feed tests assert that only one
		// table is ever a child at a time, so each tab reads as one list.
		return Wait.snsLayer.GetComponentsInChildren<SNSTable>().Single(t => t.isFavorite == _favorite)
			.GetComponentsInChildren<SNSMessage>().Select(m => m.characterName.text + ": " + m.content.text).ToArray();
	}

	static void ReadToTheEnd()
	{
		// Each round taps pass, lets half a second play and then checks the scene. The loop stops
		// on the first round that finds the game outside EpisodeScene.
		Game.Until(() => { Player.Tap("EpisodeScene.OnPass"); Player.Wait(0.5f); return Game.Scene != "EpisodeScene"; });
		// Leaving EpisodeScene is not yet arriving. InScene waits until the room is the scene,
		// which the room checks that follow rely on.
		Game.InScene("WaitScene");
	}

	[Fact]
	public void ArrivalShowsTheDayAndTheDaysPopupsOneAfterAnother()
	{
		// Day 11 for Woobin plus four popup flags and a spin-off for Woobin. This test checks
		// which popup appears first and which follow in turn.
		string log = Day(() =>
		{
			User.SetDayPartLine(CHARACTERS.WOOBIN, "11", "1", "0");
			Prefs.Save("favoriteOpenKey", true);
			Prefs.Save("reviewKey", true);
			Prefs.Save("midAdKey", true);
			Prefs.Save("spinOffCheckKey", true);
			Prefs.Save("spinOffCharacterKey", (int)CHARACTERS.WOOBIN);
		});
		// Day 11 shows the story button (index 0) and hides the ending button (index 1). The day
		// 16 test below expects the reverse.
		Assert.Equal("DAY 11", Wait.dayLabel.text);
		Assert.True(Wait.storyAndEndingBtn[0].activeSelf);
		Assert.False(Wait.storyAndEndingBtn[1].activeSelf);
		Assert.Contains("mid ad", log);
		// PackageLayer opens first because packagePopupKey was not saved. The favourite, review
		// and general popups all wait behind it.
		Assert.True(Game.Open<PackageLayer>());
		Assert.False(Game.Open<FavoriteLayer>() || Game.Open<ReviewLayer>() || Game.Open<PopupLayer>());
		// All four flags are cleared on arrival, although their popups appear only later, one
		// after each close.
		Assert.False(Prefs.Load<bool>("favoriteOpenKey") || Prefs.Load<bool>("reviewKey") || Prefs.Load<bool>("midAdKey") || Prefs.Load<bool>("spinOffCheckKey"));

		Player.Tap("PackageLayer.OnClose");
		Assert.True(Game.Open<FavoriteLayer>());
		Player.Tap("FavoriteLayer.OnClose");
		Assert.True(Game.Open<ReviewLayer>());
		// Giving the review sets sawReview. After it, the spin-off question for Woobin appears
		// without any further tap.
		Player.Tap("ReviewLayer.OnReview");
		Assert.True(User.sawReview);
		Assert.Contains("detail: \"Woobin Kang's side story is open. Read it now?\"", Player.Show());
		Player.Tap("PopupLayer.OnPopupEvent");
		// The poster opens only after the popup's event and a three-second wait. It then shows the
		// spin-off man's name and school.
		Player.Wait(3f);
		Assert.True(Game.Open<PosterLayer>());
		Assert.Equal(("WoobinKang", "Hanbit High"), (Wait.posterLayer.nameLabel.text, Wait.posterLayer.school.text));
		Game.NoErrors();
	}

	[Fact]
	public void NoReviewOnceGivenNoMidAdAfterAdRemovalAndTheEndingButtonFromDaySixteen()
	{
		string log = Day(() =>
		{
			// Day 16 with sawReview already set. The reviewKey and midAdKey flags are saved as on
			// day 11, so only their effect differs.
			User.SetDayPartLine(CHARACTERS.WOOBIN, "16", "1", "0");
			User.sawReview = true;
			Prefs.Save("reviewKey", true);
			Prefs.Save("midAdKey", true);
			// Ads are removed the way a player removes them: a large star pack, paid.
			Day7InappManager.paidForTests = true;
			// The purchase happens in the first launch before the relaunch, so the relaunch
			// arrives with ads already removed.
			Player.Tap("TopBarManager.OnStar");
			// INAPP_3 is the pack bought here, and paidForTests makes its payment go through.
			Player.Tap("FreeChargeLayer.OnBuy INAPP_3");
		});
		// With ads removed, the relaunch logs no mid ad and midAdKey is still cleared. A pending
		// mid ad is dropped rather than kept.
		Assert.DoesNotContain("mid ad", log);
		Assert.False(Prefs.Load<bool>("midAdKey"));
		// packagePopupKey was not saved here, so PackageLayer still opens first and must be
		// closed. After it, no review popup comes, because sawReview is set.
		Player.Tap("PackageLayer.OnClose");
		Assert.False(Game.Open<ReviewLayer>());
		Assert.Equal("DAY 16", Wait.dayLabel.text);
		// From day 16 the ending button replaces the story button.
		Assert.False(Wait.storyAndEndingBtn[0].activeSelf);
		Assert.True(Wait.storyAndEndingBtn[1].activeSelf);
	}

	// Parang's spin-off comes after day 11, whose draw is offered first; the offer then waits for the feed to close.
	[Fact]
	public void ASpinOffOfferWaitsForAPendingDrawAndComesWhenTheFeedCloses()
	{
		Day(() =>
		{
			Prefs.Save("packagePopupKey", true);
			// drawingKey makes the draw popup the first thing on arrival. The spin-off question
			// must not show at the same time.
			Prefs.Save("drawingKey", true);
			Prefs.Save("spinOffCheckKey", true);
			Prefs.Save("spinOffCharacterKey", (int)CHARACTERS.PARANG);
		});
		Assert.True(Game.Open<DrawPopupLayer>());
		Assert.False(Game.Open<PopupLayer>());
		// Back closes the draw popup. Opening and closing the feed is what lets the waiting
		// spin-off offer through.
		Player.Tap("TopBarManager.OnBack");
		Player.Tap("WaitScene.OnSNS");
		Player.Tap("SNSLayer.OnClose");
		Assert.Contains("detail: \"Parang Choi's side story is open. Read it now?\"", Player.Show());
		Player.Tap("PopupLayer.OnPopupEvent");
		Player.Wait(3f);
		Assert.True(Game.Open<PosterLayer>());
		Assert.Equal("ParangChoi", Wait.posterLayer.nameLabel.text);
		Game.NoErrors();
	}

	[Fact]
	public void SnsFeedListsMessagesNewestFirstAndASideStoryReturnsToTheSameRoom()
	{
		// Three feed messages plus the teaser alarm flag, which lights the album badge in the
		// room.
		Day(() => { Messages("draw_1", "11_05", "draw_5"); Prefs.Save("teaserAlrarmKey", true); });
		WaitScene room = Wait;
		AlbumAlarm badge = room.GetComponentInChildren<AlbumAlarm>();
		Assert.True(badge.alarm.gameObject.activeSelf);
		Player.Tap("WaitScene.OnSNS");
		// Opening the feed clears the badge at once.
		Assert.False(badge.alarm.gameObject.activeSelf);
		// The draw button stays hidden because viewAllEnding is not set here. The all-endings test
		// shows it.
		Assert.False(room.snsLayer.drawBtn.activeSelf);
		string[] feed = Rows(false);
		// The feed shows newest first, the reverse of the order in which Messages saved the
		// entries.
		Assert.Equal(new[] { "Leo Baek: Rehearsal ran late again. Want to hear how it went?",
			"Leo Baek: A little thank-you for watching until the end. Here is a teaser of my new song.",
			"Woobin Kang: Found this photo from the first week. You were squinting at the sun!" }, feed);
		Assert.Single(room.snsLayer.GetComponentsInChildren<SNSTable>());
		// Tab 1 shows the favourites table. This table replaces the feed table instead of adding a
		// second one, as the following Single check confirms.
		Player.Tap("UIToggle(name=tabs1).Set true true");
		// The favourites list is expected to equal the first two feed rows in the same order.
		Assert.Equal(feed.Take(2), Rows(true));
		Assert.Single(room.snsLayer.GetComponentsInChildren<SNSTable>());

		// Opening a message's story leaves for EpisodeScene. The shown line is the first line of
		// that story.
		Player.Tap("SNSMessage.OnStory");
		Game.InScene("EpisodeScene");
		Assert.Contains("mentLabel: \"Rehearsal ran three hours over. My voice is almost gone.\"", Player.Show());
		ReadToTheEnd();
		// Same instance: the room object survives the episode instead of being rebuilt. The scene
		// stack holds only the title and the room, so the episode was not pushed onto it.
		Assert.Same(room, Wait);
		Assert.Equal(new[] { "TitleScene", "WaitScene" }, BCSceneManager.Instance.sceneStack);
		// Both flags held while a side story runs are reset on return.
		Assert.False(room.isBackKeyLock || room.isSubStory);
		Game.NoErrors();
	}

	[Fact]
	public void AnAlbumMessagePlaysItsSongWithPauseAndLyricsAndBackResumesTheRoomMusic()
	{
		// One message whose story opens the album layer with a song instead of an episode.
		Day(() => Messages("11_05"));
		Player.Tap("WaitScene.OnSNS");
		Player.Tap("SNSMessage.OnStory");
		AlbumLayer album = Wait.albumLayer;
		Assert.True(Game.Open<AlbumLayer>());
		Assert.Contains("musicName: \"Spring Letter (Teaser)\"", Player.Show());
		Assert.Equal("leo_mini_5", album.illust.sprite2D.name);
		AudioObject song = AudioController.GetCurrentMusic();
		Assert.Equal("bgm_teaser", song.audioID);
		// The song's remaining time is taken right after it starts, so it stands for the song's
		// length when the slider is checked later.
		float end = song.timeUntilEnd;
		Player.Wait(2f);
		// After two seconds of play the time label reads "00:02".
		Assert.Equal("00:02", album.playCurrentTime.text);
		Player.Type("AlbumLayer.slider 0.5");
		// Setting the slider to 0.5 moves playback to half of that length. The comparison uses one
		// decimal place of precision, so a length of 120.0 must land near 60.0.
		Assert.Equal(end / 2, song.audioTime, 1);
		Player.Tap("AlbumLayer.OnPause");
		float at = song.audioTime;
		Player.Wait(2f);
		// While paused, the play position is unchanged exactly after two seconds.
		Assert.Equal(at, song.audioTime);
		Player.Tap("AlbumLayer.OnPlay");
		Player.Wait(1f);
		// Play resumes from the paused position, so one second later the time is past it.
		Assert.True(song.audioTime > at);
		Player.Tap("AlbumLayer.OnViewLyrics");
		Assert.True(album.lyrics.activeSelf);
		Player.Wait(2f);
		Player.Tap("AlbumLayer.OnHideLyrics");
		// The lyrics are checked only after a two-second wait following the hide tap.
		Player.Wait(2f);
		Assert.False(album.lyrics.activeSelf);
		Player.Tap("AlbumLayer.OnBack");
		Assert.False(Game.Open<AlbumLayer>());
		// Leaving the album stops the song, and the room's own music is current again.
		Assert.Equal("bgm_room", AudioController.GetCurrentMusic().audioID);
		Game.NoErrors();
	}

	[Fact]
	public void AMessageWithoutAStoryShowsItsIllustration()
	{
		// A message with no story opens an illustration preview instead of an episode.
		Day(() => Messages("draw_1"));
		Player.Tap("WaitScene.OnSNS");
		Player.Tap("SNSMessage.OnStory");
		Assert.True(Game.Open<IllustPreviewLayer>());
		Assert.Contains("illustImg: [b1_illust_1]", Player.Show());
		Player.Tap("IllustPreviewLayer.OnClose");
		Assert.False(Game.Open<IllustPreviewLayer>());
	}

	[Fact]
	public void AfterAllEndingsTheFeedSellsWholeDrawSetsForStarsAndOffersTheDraw()
	{
		// viewAllEnding set before the relaunch is what shows the draw button and the card-set
		// shop in the feed.
		Day(() => { Messages("11_05"); User.viewAllEnding = true; });
		Player.Tap("WaitScene.OnSNS");
		Assert.True(Wait.snsLayer.drawBtn.activeSelf);
		// The set shop is on another tab. Tapping a set's buy from the feed tab fails with "is not
		// on screen".
		Assert.Contains("is not on screen", Assert.Throws<InvalidOperationException>(() => Player.Tap("SNSDrawItem(type=SET_2).OnBuy")).Message);
		Player.Tap("UIToggle(name=tabs2).Set true true");
		// Tab 2 replaces the message tables with the four set items, in the order listed.
		Assert.Empty(Wait.snsLayer.GetComponentsInChildren<SNSTable>());
		Assert.Equal(new[] { "First Term Cards", "Council Room Cards", "Art Club Cards", "Corner Cafe Cards" },
			Wait.snsLayer.GetComponentsInChildren<SNSDrawItem>().Select(c => c.nameLabel.text));
		Player.Tap("SNSDrawItem(type=SET_2).OnBuy");
		Assert.Contains("itemName: \"Council Room Cards\"", Player.Show());
		Player.Tap("ShopBuyLayer.OnBuy");
		Assert.Contains("title: \"Not enough stars\"", Player.Show());
		// A refused buy grants neither card of the set.
		Assert.False(User.IsPossessItem(2021) || User.IsPossessItem(2022));
		Player.Tap("PopupLayer.OnClose");

		// With 1500 stars the set costs 1000 (1500 to 500) and grants both cards, 2021 and 2022,
		// at once.
		User.userStar = 1500;
		Player.Tap("ShopBuyLayer.OnBuy");
		Assert.Equal(500, User.userStar);
		Assert.True(User.IsPossessItem(2021) && User.IsPossessItem(2022));
		// An owned set hides its buy button.
		Assert.Contains("buyBtn is not on screen", Assert.Throws<InvalidOperationException>(() => Player.Tap("SNSDrawItem(type=SET_2).OnBuy")).Message);
		Player.Tap("UIToggle(name=tabs0).Set true true");
		// The bought set adds its message to the top of the feed tab.
		Assert.Equal("Haejin Seo: The council room is quiet tonight. I kept the photo you left here.", Rows(false)[0]);

		// OnDraw closes the feed and opens the draw layer in its place.
		Player.Tap("SNSLayer.OnDraw");
		Assert.True(Game.Open<DrawLayer>());
		Assert.False(Game.Open<SNSLayer>());
		Game.NoErrors();
	}

	[Fact]
	public void FavouriteRankingFillsEachMansSeatsByHisPoints()
	{
		// The saved points are 40, 20, 0, 0 and 68 for the five men, in seat order.
		Day(() => { Prefs.Save("packagePopupKey", true); Prefs.Save(SaveKeyStrings.FAVORITE_POINT_KEY, new[] { 40, 20, 0, 0, 68 }); });
		Player.Tap("WaitScene.OnFavorite");
		// The ranking fills after a three-second wait.
		Player.Wait(3f);
		FavoriteSeat[] seats = Wait.favoriteLayer.GetComponentsInChildren<FavoriteSeat>();
		// A seat counts as filled when its colour differs from this empty colour. The colour is
		// converted to Color so that Equals compares like with like.
		Color32 empty = new Color32(238, 242, 245, 255);
		// The expected pairs show filled seats as whole tenths of the percentage, rounded down.
		// 50% gives 5, 25% gives 2 and 85% gives 8.
		Assert.Equal(new[] { 5, 2, 0, 0, 8 }, seats.Select(s => s.seats.Count(x => !x.color.Equals((Color)empty))));
		// The percentages scale the points by 1.25: 40 gives 50%, 20 gives 25% and 68 gives 85%.
		Assert.Equal(new[] { "50%", "25%", "0%", "0%", "85%" }, seats.Select(s => s.favoritePercent.text));
		Game.NoErrors();
	}

	[Fact]
	public void PosterShowsTheHerosProfileAndSellsHisItemWhichUnlocksHisSecretStory()
	{
		Day(() => Prefs.Save("packagePopupKey", true));
		Player.Tap("WaitScene.OnPoster");
		Player.Wait(3f);
		PosterLayer poster = Wait.posterLayer;
		// The poster opens on Leo Baek. UpdateInfo switches it to another man's profile.
		Assert.Equal("LeoBaek", poster.nameLabel.text);
		Player.Tap("PosterLayer.UpdateInfo WOOBIN");
		Assert.Equal(("WoobinKang", "18", "March 3"), (poster.nameLabel.text, poster.age.text, poster.birthday.text));
		ManItem item = poster.manItems[0];
		SecretCard card = poster.cards[0];
		Assert.Equal("Wristband", item.itemName.text);
		// At first the secret card shows its locked state, index 1, and hides the open one, index
		// 0.
		Assert.True(card.openLock[1].activeSelf && !card.openLock[0].activeSelf);

		Player.Tap("ManItem.OnBuy");
		// The man's item costs 1500. With 1600 stars the purchase leaves 100.
		Assert.Equal("1500", Wait.heroShopLayer.price.text);
		Player.Tap("HeroShopLayer.OnBuy");
		Assert.Contains("title: \"Not enough stars\"", Player.Show());
		Assert.False(User.IsPossessItem(307));
		Player.Tap("PopupLayer.OnClose");

		User.userStar = 1600;
		Player.Tap("ManItem.OnBuy");
		Player.Tap("HeroShopLayer.OnBuy");
		Assert.Equal(100, User.userStar);
		// Buying the item both owns it and puts it on.
		Assert.True(User.IsPossessItem(307) && Singleton<LookManager>.Instance.IsEquipItem(307));
		// The purchase swaps the item to its worn button, index 2, unlocks the secret card and
		// opens the share layer.
		Assert.True(item.btns[2].activeSelf && card.openLock[0].activeSelf && !card.openLock[1].activeSelf);
		Assert.True(Game.Open<TwitterShareLayer>());
		Player.Tap("TwitterShareLayer.OnClose");
		Player.Tap("ManItem.OnStripItem");
		// Stripping takes the item off but keeps it owned, and the equip button, index 1, shows.
		// Equipping puts it back on and shows the worn button again.
		Assert.False(Singleton<LookManager>.Instance.IsEquipItem(307));
		Assert.True(item.btns[1].activeSelf);
		Player.Tap("ManItem.OnEquipItem");
		Assert.True(Singleton<LookManager>.Instance.IsEquipItem(307) && item.btns[2].activeSelf);

		// The unlocked card plays its secret story as an episode.
		Player.Tap("SecretCard.OnStoryView");
		Game.InScene("EpisodeScene");
		Assert.Contains("mentLabel: \"I practise free throws at dawn so nobody sees me miss.\"", Player.Show());
		ReadToTheEnd();
		// After the story the game returns to the room with the poster still open and active.
		Assert.True(Game.Open<PosterLayer>() && Wait.posterLayer.gameObject.activeInHierarchy);
		Game.NoErrors();
	}

	[Fact]
	public void ThePosterTipShowsInTheRoomAndGoesWhileThePosterIsOpen()
	{
		Day(() => Prefs.Save("packagePopupKey", true));
		ShowTip tip = Wait.GetComponentInChildren<ShowTip>();
		// Changing the poster brings the tip into the room after a two-second wait.
		Player.Tap("WaitScene.OnPostChange");
		Player.Wait(2f);
		Assert.Equal("Tap a poster to see his profile.", tip.tipLabel.text);
		Player.Tap("WaitScene.OnPoster");
		Player.Wait(3f);
		// While the poster is open, the tip's text is empty and the label is not on screen at all.
		Assert.Equal("", tip.tipLabel.text);
		Assert.DoesNotContain("tipLabel", Player.Show());
		Player.Tap("TopBarManager.OnBack");
		Player.Wait(3f);
		Assert.False(Game.Open<PosterLayer>());
		// Closing the poster brings the tip back with its full text.
		Assert.Contains("tipLabel: \"Tap a poster to see his profile.\"", Player.Show());
		Game.NoErrors();
	}
}
