/*
 * Drives the date room from the hub: buying, previewing, wearing and stripping a couple look, and
 * replaying open dates. Each test starts from PurchaseTests.Hub and enters the room with ToRoom.
 * Checks read the screen text from Player.Show or the game's singletons. Here and Ep cast whatever
 * scene is current, so they hold only after Game.InScene has confirmed that scene; on another
 * scene the cast throws InvalidCastException.
 */
using UnityEngine;
using Xunit;

public class DateRoomTests
{
	static DateRoomScene Here => (DateRoomScene)BCSceneManager.Instance.CurrentScene();

	static EpisodeScene Ep => (EpisodeScene)BCSceneManager.Instance.CurrentScene();

	static void ToRoom()
	{
		Player.Tap("WaitScene.OnDateRoom");
		Game.InScene("DateRoomScene");
	}

	/// <summary>A tap on a man's tab, whose change calls OnTabChange.</summary>
	static void Tab(int _to)
	{
		// The toggle is set and OnTabChange is tapped as two separate steps. The wait lets the new
		// tab settle before the caller reads the screen.
		Player.Tap("UIToggle(name=tabs" + _to + ").Set true true");
		Player.Tap("DateRoomScene.OnTabChange");
		Player.Wait(3f);
	}

	[Fact]
	public void CoupleLookRoom()
	{
		PurchaseTests.Hub();
		ToRoom();
		Assert.Contains("nameTag: \"Court Couple Look\"", Player.Show());
		Assert.Contains("priceTag: \"3000\"", Player.Show());
		Player.Tap("DateRoomScene.OnPreview");
		// The stand images show one second into the preview and are gone five seconds later.
		Player.Wait(1f);
		Assert.Contains("[08_acrylic_stand_c_0_1]", Player.Show());
		Assert.Contains("[08_acrylic_stand_c_1_2]", Player.Show());
		Player.Wait(5f);
		Assert.DoesNotContain("[08_acrylic_stand_c_0_1]", Player.Show());

		Player.Tap("DateRoomScene.OnBuy");
		Assert.Contains("itemName: \"Court Couple Look\"", Player.Show());
		Player.Tap("DateBuyLayer.OnBuy");
		Assert.Contains("Not enough stars", Player.Show());
		// With the 0 stars the hub storage starts with, the buy is refused, the buy layer closes
		// and nothing is owned.
		Assert.False(Game.Open<DateBuyLayer>());
		Assert.False(UserInfoManager.Instance.IsPossessItem(150));
		// Yes to "get some now?" opens the star shop.
		Player.Tap("PopupLayer.OnPopupEvent");
		Day7InappManager.paidForTests = true;
		Player.Tap("FreeChargeLayer.OnBuy INAPP_1");
		Player.Tap("FreeChargeLayer.OnClose");
		Player.Tap("DateRoomScene.OnBuy");
		Player.Tap("DateBuyLayer.OnBuy");
		// From 0 stars, buying INAPP_1 and then the 3000-star look leaves 3000, so the pack
		// credited 6000.
		Assert.Equal(3000, UserInfoManager.Instance.userStar);
		Assert.True(UserInfoManager.Instance.IsPossessItem(150) && UserInfoManager.Instance.IsPossessItem(310));
		Assert.Equal(CHARACTERS.WOOBIN, UserInfoManager.Instance.coupleLook);
		Assert.Contains("layers on DateRoomScene: AlertLayer, TwitterShareLayer", Player.Show());
		Player.Tap("TwitterShareLayer.OnClose");
		Player.Wait(3f);
		// Player.Tap refuses a button that is not on screen, so each state is checked through the
		// button it shows next: btns[2] before OnStrip, btns[1] before OnEquip.
		Assert.True(Here.btns[2].activeSelf);

		Player.Tap("DateRoomScene.OnStrip");
		Player.Wait(3f);
		Assert.Equal(CHARACTERS.HEROINE, UserInfoManager.Instance.coupleLook);
		Assert.True(Here.btns[1].activeSelf);
		Player.Tap("DateRoomScene.OnEquip");
		Player.Wait(3f);
		Assert.Equal(CHARACTERS.WOOBIN, UserInfoManager.Instance.coupleLook);
		Assert.Contains("[08_acrylic_stand_c_0_1]", Player.Show());

		Tab(1);
		Assert.Contains("[08_acrylic_stand_c_0]", Player.Show());
		Assert.Contains("[08_acrylic_stand_c_2]", Player.Show());
		Assert.True(Here.btns[0].activeSelf);
		Player.Tap("DateRoomScene.OnDateLock");
		Assert.Contains("This date is not open yet.", Player.Show());
		Game.NoErrors();
	}

	/// <summary>Reads the replay to its end: the free answer at a paid choice, the first at others.</summary>
	static void Replay(string _card)
	{
		Player.Tap(_card + ".OnStoryView");
		Game.InScene("EpisodeScene");
		Assert.Equal(new[] { "TitleScene", "WaitScene", "DateRoomScene", "EpisodeScene" }, BCSceneManager.Instance.sceneStack);
		// At most 40 steps of two seconds each. An episode still running after them fails at the
		// InScene below, which times out after 30 seconds.
		for (int i = 0; i < 40 && Game.Scene == "EpisodeScene"; i++)
		{
			StoryData line = Ep.episodeManager.GetStoryData();
			// In direct mode a line of directType 1 is a choice. A ment that splits on '/' into
			// three or more parts, such as "a/b/c", gets answer 0 of type NORMAL; one with two
			// parts or fewer gets answer 1 of type CASH. Any other line is passed.
			if (Ep.isDirect && line.directType == 1)
				Player.Tap(line.ment.Split('/').Length > 2 ? "EpisodeScene.OnSelect Select(num=0,type=NORMAL)" : "EpisodeScene.OnSelect Select(num=1,type=CASH)");
			else Player.Tap("EpisodeScene.OnPass");
			Player.Wait(2f);
		}
		Game.InScene("DateRoomScene");
	}

	[Fact]
	public void DateReplays()
	{
		PurchaseTests.Hub();
		UserInfoManager.Instance.SetDayPartLine(CHARACTERS.HAEJIN, "4", "1", "0");
		ToRoom();
		Assert.False(Here.cards[0].openLock[0].activeSelf);
		Tab(1);
		// Day 4 opens the first date only.
		Assert.True(Here.cards[0].openLock[0].activeSelf);
		Assert.True(Here.cards[1].openLock[1].activeSelf);
		Assert.True(Here.specialCard.openLock[1].activeSelf);

		UserInfoManager.Instance.ViewEnding("2");
		Replay("DateCard(name=cards0)");
		// Back from the replay, the room shows HAEJIN's tab and the Council Couple Look.
		Assert.Equal(DateRoomScene.TAB_TYPE.HAEJIN, Here.tabType);
		Assert.Contains("nameTag: \"Council Couple Look\"", Player.Show());
		// The replay leaves the saved progress line exactly as it was set.
		Assert.Equal("4#1#0", UserInfoManager.Instance.GetDayPartLine(CHARACTERS.HAEJIN));
		// The ending opens them all.
		Assert.True(Here.specialCard.openLock[0].activeSelf && Here.cards[1].openLock[0].activeSelf);
		Replay("SpecialDateCard");
		Assert.Equal(DateRoomScene.TAB_TYPE.HAEJIN, Here.tabType);
		Game.NoErrors();
	}
}
