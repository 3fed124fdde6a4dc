/*
 * Tests of the heroine's outfit shop, the paid packages and the CD draw, each played from a fresh
 * first launch in the room. The tests judge the heroine's look by the sprite names that her
 * visible parts show. They judge a package's state by which of its buttons is active, and the draw
 * by the result text and the count of owned cards. Shop and DrawDue walk the player to the layer
 * under test. Draw(card) uses redraws until the wanted card comes up, so it needs stars.
 */
using UnityEngine;
using Xunit;

/// <summary>The room's heroine outfit shop, the packages and the CD draw.</summary>
public class ShopTests
{
	/// <summary>
	/// A tap path. It opens the shop on the set item of set 110, whose parts 111 to 115 the tests
	/// buy and strip.
	/// </summary>
	const string MAYA = "WaitScene.OnShopOpen SetItemInfo(setItemNum=110).setItem";
	static UserInfoManager User => Singleton<UserInfoManager>.Instance;
	static int Charm => Singleton<CharacterManager>.Instance.GetProfile(CHARACTERS.HEROINE).point;
	/// <summary>
	/// An absent feed key reads as empty text, so Contains checks work before any message has been
	/// saved.
	/// </summary>
	static string Messages => Prefs.Load<string>("SNSDataListKey") ?? "";

	/// <summary>The heroine standing in the room (not the shop's preview model).</summary>
	static Character Heroine => WaitScene.Instance.heroineObj.GetComponentInChildren<Character>();

	/// <summary>
	/// Look gives null for a part that is hidden or has no sprite, so "not worn" compares as null.
	/// </summary>
	static string Look(UI2DSprite _part) => _part.gameObject.activeInHierarchy && _part.sprite2D != null ? _part.sprite2D.name : null;

	/// <summary>Which of a package entry's buttons shows (0 buy, 1 owned / 2 buy for the maid one).</summary>
	static int Shown(GameObject[] _btns) => Array.FindIndex(_btns, b => b.activeSelf);

	/// <summary>A new player with that many stars taps a set in the room: the shop opens on it.</summary>
	static string Shop(int _stars, string _setButton)
	{
		string prefs = Room.Enter();
		// A first arrival always opens the daily package offer here, so it is closed before the
		// set is tapped.
		Player.Tap("PackageLayer.OnClose");
		User.userStar = _stars;
		Player.Tap(_setButton);
		// The six-second wait lets the shop finish opening on the set.
		Player.Wait(6f);
		return prefs;
	}

	[Fact]
	public void TheOutfitShopPreviewsThenSellsAPartAndTheRestOfTheSetForStarsAndPutsThemOn()
	{
		Shop(3000, MAYA);
		Assert.True(Game.Open<ShopLayer>());
		Assert.Contains("itemName: \"Maya Waves\"", Player.Show());
		Assert.Contains("itemPrice: \"2000\"", Player.Show());
		Player.Tap("ShopLayer.OnPreview 111");
		// The preview changes only the shop's model. The heroine in the room keeps hair_1 until
		// the part is bought.
		Assert.Equal("g1_hair_2", Look(WaitScene.Instance.shopLayer.previewHeroine.spriteHair));
		Assert.Equal("g1_hair_1", Look(Heroine.spriteHair));

		Player.Tap("ShopLayer.OnBuy 111");
		Assert.Contains("point: \"+5 charm\"", Player.Show());
		Player.Tap("ShopBuyLayer.OnBuy");
		// The set is priced 2000, and part 111 alone costs 600: 3000 stars become 2400.
		Assert.Equal(2400, User.userStar);
		Assert.Equal("g1_hair_2", Look(Heroine.spriteHair));
		Assert.Equal(5, Charm);
		Assert.Contains("itemNameLabel: \"Maya Waves\\nOutfit\"", Player.Show());
		// Sharing the outfit pays the reward shown, once: the share button goes.
		Player.Tap("TwitterShareLayer.OnShare");
		// Sharing pays 60 stars once, taking 2400 to 2460.
		Assert.Equal(2460, User.userStar);
		Assert.Contains("You got 60 stars!", Player.Show());
		Assert.False(Game.On<TwitterShareLayer>().shareBtn.activeSelf);
		Game.AlertGone();
		Player.Tap("TwitterShareLayer.OnClose");

		// A partly owned set is bought part by part; wearing all its parts completes it.
		foreach (int part in new[] { 112, 115, 113, 114 })
		{
			Player.Tap("ShopLayer.OnBuy " + part);
			Player.Tap("ShopBuyLayer.OnBuy");
			Game.AlertGone();
			Player.Tap("TwitterShareLayer.OnClose");
		}
		// The other four parts cost 2400 together, taking 2460 to 60. Charm goes from 5 after one
		// part to 30 with the whole set.
		Assert.Equal(60, User.userStar);
		Assert.Equal(30, Charm);
		Assert.Equal("g1_top_2", Look(Heroine.spriteTop));
		// Buying every part also makes the set item 110 owned and counts mission 4 once.
		Assert.True(User.IsPossessItem(110));
		Assert.Equal(1, Singleton<MissionManager>.Instance.GetMissionCount(4));
		Assert.True(WaitScene.Instance.shopLayer.setItem.btns[2].activeInHierarchy);
		Game.NoErrors();
	}

	[Fact]
	public void AnOutfitCostingMoreStarsThanHeldIsRefusedAndNothingIsTaken()
	{
		// 1999 is one star short of the 2000 set price.
		Shop(1999, MAYA);
		Player.Tap("ShopLayer.OnBuy 110");
		Player.Tap("ShopBuyLayer.OnBuy");
		Assert.Contains("Not enough stars", Player.Show());
		// The refusal closes the buy layer, and the stars, parts and look are unchanged.
		Assert.False(Game.Open<ShopBuyLayer>());
		Assert.Equal(1999, User.userStar);
		Assert.False(User.IsPossessItem(111));
		Assert.Equal("g1_hair_1", Look(Heroine.spriteHair));
		Game.NoErrors();
	}

	[Fact]
	public void StrippingAPartPutsBackOnlyThatPartAndStrippingASetPutsBackTheEverydayLook()
	{
		string prefs = Shop(5000, MAYA);
		Player.Tap("ShopLayer.OnBuy 110");
		Player.Tap("ShopBuyLayer.OnBuy");
		Player.Tap("TwitterShareLayer.OnClose");
		Game.AlertGone();

		// Stripping part 111 changes only the hair. The top from the same set stays on.
		Player.Tap("ShopLayer.OnStripItem 111");
		Assert.Equal("g1_hair_1", Look(Heroine.spriteHair));
		Assert.Equal("g1_top_2", Look(Heroine.spriteTop));
		Player.Tap("ShopLayer.OnEquipItem 111");
		Assert.Equal("g1_hair_2", Look(Heroine.spriteHair));

		Player.Tap("ShopLayer.OnStripItem 110");
		// Stripping the whole set restores the everyday hair and top and removes the accessory,
		// which reads as null.
		Assert.Equal(new[] { "g1_hair_1", "g1_top_1", null }, new[] { Look(Heroine.spriteHair), Look(Heroine.spriteTop), Look(Heroine.spriteAcc) });
		Player.Tap("ShopLayer.OnEquipItem 110");
		Assert.Equal(new[] { "g1_hair_2", "g1_top_2", "g1_acc_1" }, new[] { Look(Heroine.spriteHair), Look(Heroine.spriteTop), Look(Heroine.spriteAcc) });

		// What is worn is kept for the next launch.
		Player.Tap("ShopLayer.OnStripItem 112");
		Room.Reenter(prefs);
		Assert.Equal(new[] { "g1_hair_2", "g1_face_1_1" }, new[] { Look(Heroine.spriteHair), Look(Heroine.spriteFace[0]) });
		Game.NoErrors();
	}

	[Fact]
	public void TheMaidLookOpensThePackagesUntilThePackageIsBoughtAndThenIsPutOnAndTakenOff()
	{
		// Set 140 is the maid look. With no package bought, its entry shows the buy button, index
		// 2, and the maid tap opens the packages.
		Shop(0, "WaitScene.OnShopOpen SetItemInfo(setItemNum=140).setItem");
		Assert.Equal(2, Shown(Game.On<MaidPackage>().btns));
		Player.Tap("ShopLayer.OnMaid");
		Assert.True(Game.Open<PackageLayer>());

		Day7InappManager.paidForTests = true;
		Player.Tap("PackageLayer.BuyPackage Maid");
		// The paid Maid package gives 33000 stars and puts the maid look, package_6, on the
		// heroine at once.
		Assert.Equal(33000, User.userStar);
		Assert.Equal(1, Shown(Game.On<PackageInfo>(p => p.type == Package_Type.Maid).btn));
		Assert.Equal(1, Shown(Game.On<MaidPackage>().btns));
		Assert.Equal("g1_package_6", Look(Heroine.spriteSet));
		Player.Tap("TwitterShareLayer.OnClose");
		Player.Tap("PackageLayer.OnClose");

		Player.Tap("ShopLayer.OnMaid");
		// Tapping maid again takes the look off: the set sprite hides and the top shows again. A
		// further tap puts the look back on.
		Assert.Equal(0, Shown(Game.On<MaidPackage>().btns));
		Assert.Equal(new[] { null, "g1_top_1" }, new[] { Look(Heroine.spriteSet), Look(Heroine.spriteTop) });
		Player.Tap("ShopLayer.OnMaid");
		Assert.Equal("g1_package_6", Look(Heroine.spriteSet));

		// Buying an outfit takes the maid look off.
		Player.Tap(MAYA);
		Player.Wait(6f);
		Player.Tap("ShopLayer.OnBuy 111");
		Player.Tap("ShopBuyLayer.OnBuy");
		// The shop buy of part 111 removes the maid set sprite, and the bought hair shows.
		Assert.Equal(new[] { null, "g1_hair_2" }, new[] { Look(Heroine.spriteSet), Look(Heroine.spriteHair) });
		Game.NoErrors();
	}

	[Fact]
	public void TheDailyPackageOfferGrantsNothingUnpaidAndItsNotTodayCheckIsKept()
	{
		string prefs = Room.Enter();
		Assert.True(Game.Open<PackageLayer>());
		// Without paidForTests no package purchase goes through. Each entry keeps its buy button,
		// index 0, and the premium box stays.
		foreach (string package in new[] { "Maid", "Star", "AnswerSheet" }) Player.Tap("PackageLayer.BuyPackage " + package);
		Assert.Equal(0, User.userStar);
		Assert.All(UnityEngine.Object.FindObjectsOfType(typeof(PackageInfo)).Cast<PackageInfo>(), p => Assert.Equal(0, Shown(p.btn)));
		Assert.True(Game.On<PremiumBox>().pivot.activeSelf);
		// Ticking the not-today check before closing keeps the offer away on the next launch. The
		// box is still ticked when the layer is opened by hand.
		Player.Type("PackageLayer.todayCheck true");
		Player.Tap("PackageLayer.OnClose");

		Room.Reenter(prefs);
		Assert.False(Game.Open<PackageLayer>());
		Player.Tap("WaitScene.OnPackage");
		Assert.True(Game.On<PackageLayer>().todayCheck.value);
		Game.NoErrors();
	}

	[Fact]
	public void EachPaidPackageShowsAsOwnedAndWithAllThreeThePremiumBoxAndTheDailyOfferGo()
	{
		string prefs = Room.Enter();
		Day7InappManager.paidForTests = true;
		Player.Tap("PackageLayer.BuyPackage Star");
		Player.Tap("PackageLayer.BuyPackage AnswerSheet");
		// Star and AnswerSheet show as owned (index 1) while Maid is still for sale. The premium
		// box stays until all three are bought.
		Assert.Equal(new[] { 0, 1, 1 }, new[] { Package_Type.Maid, Package_Type.Star, Package_Type.AnswerSheet }.Select(t => Shown(Game.On<PackageInfo>(p => p.type == t).btn)));
		Assert.True(Game.On<PremiumBox>().pivot.activeSelf);
		Player.Tap("PackageLayer.BuyPackage Maid");
		Assert.False(Game.On<PremiumBox>().pivot.activeSelf);
		// The stars are the sum of the three packages, Maid's 33000 included.
		Assert.Equal(20000 + 5000 + 33000, User.userStar);

		Room.Reenter(prefs);
		// With all three bought, the daily offer no longer opens on arrival.
		Assert.False(Game.Open<PackageLayer>());
		Game.NoErrors();
	}

	// ---- CD draw ---------------------------------------------------------------------------

	/// <summary>Back in the room with a draw due (the flag a finished story day sets): the draw popup follows the daily offer.</summary>
	static void DrawDue()
	{
		// Sets the flag in memory. Opening and ending the poster returns to the room, where the
		// draw popup comes, after PackageLayer when that opens.
		Singleton<DrawManager>.Instance.isDrawing = true;
		Player.Tap("WaitScene.OnPoster");
		Player.Wait(4f);
		Player.Tap("PosterLayer.EndLayer");
		Player.Wait(4f);
		if (Game.Open<PackageLayer>()) Player.Tap("PackageLayer.OnClose");
		Player.Tap("DrawPopupLayer.OnDrawLayer");
	}

	static string Drawn => Game.On<DrawResultLayer>().detail.text;

	static void Draw()
	{
		Player.Tap("DrawLayer.OnDrawCD CD_1");
		// Drawing ends only when the result layer is open and the reward alert has gone.
		Game.Until(() => Game.Open<DrawResultLayer>());
		Game.AlertGone();
	}

	/// <summary>Draws, buying redraws until that card comes up.</summary>
	static void Draw(string _card)
	{
		// A wrong card is given back with a paid redraw, which returns to the draw layer for the
		// next draw. Each round costs stars, so the caller needs enough.
		for (Draw(); !Drawn.Contains(_card); Draw()) Player.Tap("DrawResultLayer.OnBuyReDraw");
	}

	/// <summary>
	/// Counts the owned cards among the 42 item numbers from 2011 to 2052.
	/// </summary>
	static int Owned => Enumerable.Range(2011, 42).Count(User.IsPossessItem);

	[Fact]
	public void TheDrawGivesAnUnownedCardCountsTheDrawMissionAndOpensTheFeedOnPossess()
	{
		Room.Enter();
		Player.Tap("PackageLayer.OnClose");
		DrawDue();
		Assert.True(Game.Open<DrawLayer>());
		Draw();
		// The one owned card is the card just drawn, and the result text names it.
		DrawItem card = Singleton<DrawManager>.Instance.GetDrawItem(Enumerable.Range(2011, 42).First(User.IsPossessItem));
		Assert.Equal("You got " + card.name + "!", Drawn);
		Assert.Equal(1, Owned);
		// One draw counts mission 2 once and clears isDrawing.
		Assert.Equal(1, Singleton<MissionManager>.Instance.GetMissionCount(2));
		Assert.False(Singleton<DrawManager>.Instance.isDrawing);

		Player.Tap("DrawResultLayer.OnPossess");
		Assert.False(Game.Open<DrawLayer>());
		Assert.True(Game.Open<SNSLayer>());
		// OnPossess opens the feed on tab 2 for cards with setType below 5, and otherwise on tab
		// 0.
		Assert.True(Game.On<SNSLayer>().tabs[card.setType < 5 ? 2 : 0].value);
		Game.NoErrors();
	}

	[Fact]
	public void ARedrawCosts100StarsOrAVideoTakesTheCardBackAndTheFreeStarsVideoIsNoRedraw()
	{
		Room.Enter();
		Player.Tap("PackageLayer.OnClose");
		DrawDue();
		Draw();
		Player.Tap("DrawResultLayer.OnBuyReDraw");
		// A redraw with no stars is refused. Its popup leads to the free-stars layer instead.
		Assert.Contains("Not enough stars", Player.Show());
		Player.Tap("PopupLayer.OnPopupEvent");
		Assert.True(Game.Open<FreeChargeLayer>());
		Player.Tap("FreeChargeLayer.OnFreeCharge AD_5");
		// The free-stars video gives 100 stars and is not a redraw: the result and the drawn card
		// stay.
		Assert.Equal(100, User.userStar);
		Assert.True(Game.Open<DrawResultLayer>());
		Assert.Equal(1, Owned);
		Game.AlertGone();
		Player.Tap("FreeChargeLayer.OnClose");

		Player.Tap("DrawResultLayer.OnBuyReDraw");
		// A paid redraw costs exactly 100 stars, takes the card back and returns to the draw
		// layer.
		Assert.Equal(0, User.userStar);
		Assert.Equal(0, Owned);
		Assert.True(Game.Open<DrawLayer>());
		Draw();
		Player.Tap("DrawResultLayer.OnVideoReDraw");
		// A video redraw also takes the card back without spending stars.
		Assert.Equal(0, Owned);
		Draw();
		Assert.Equal(1, Owned);
		// Of the three draws in this test, the mission count is still 1.
		Assert.Equal(1, Singleton<MissionManager>.Instance.GetMissionCount(2));
		Game.NoErrors();
	}

	[Fact]
	public void ARedrawTakesBackTheMessagesItsCardBroughtAndNoOthers()
	{
		Room.Enter();
		Player.Tap("PackageLayer.OnClose");
		// Enough stars for any number of redraws in Draw(card).
		User.userStar = 100000;
		DrawDue();
		Draw("Late Meeting");
		Player.Tap("DrawResultLayer.OnPossess");
		Player.Tap("SNSLayer.OnClose");

		// The set's last card brings its own message and the set's.
		DrawDue();
		Draw("Rooftop Song");
		// Both entries are written to the feed when this card is drawn.
		Assert.Contains("draw_item_1#", Messages);
		Assert.Contains("draw_2#", Messages);
		Player.Tap("DrawResultLayer.OnBuyReDraw");
		// A redraw removes the messages its card brought.
		Assert.DoesNotContain("draw_item_1#", Messages);
		Assert.DoesNotContain("draw_2#", Messages);

		Draw("Rooftop Song");
		Player.Tap("DrawResultLayer.OnPossess");
		Player.Tap("SNSLayer.OnClose");
		DrawDue();
		// Once Rooftop Song is kept, a later card's redraw leaves its messages in place.
		Draw();
		Player.Tap("DrawResultLayer.OnBuyReDraw");
		Assert.Contains("draw_item_1#", Messages);
		Assert.Contains("draw_2#", Messages);
		Game.NoErrors();
	}

	[Fact]
	public void OnceEveryCardIsOwnedTheDrawSaysThereIsNoneLeft()
	{
		Room.Enter();
		Player.Tap("PackageLayer.OnClose");
		for (int i = 1; i <= 10; i++)
		{
			DrawDue();
			Draw();
			// Each of the ten draws adds exactly one newly owned card.
			Assert.Equal(i, Owned);
			Player.Tap("DrawResultLayer.OnPossess");
			Player.Tap("SNSLayer.OnClose");
		}
		DrawDue();
		Player.Tap("DrawLayer.OnDrawCD CD_1");
		// With ten cards owned, the next draw shows a popup instead of a result. Its event closes
		// the draw layer.
		Assert.True(Game.Open<PopupLayer>());
		Player.Tap("PopupLayer.OnPopupEvent");
		Assert.False(Game.Open<DrawLayer>());
		Game.NoErrors();
	}
}
