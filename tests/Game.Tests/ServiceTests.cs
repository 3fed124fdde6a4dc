/*
 * Checks the star shop from the title screen: a social follow reward that pays once, an in-app
 * star pack that pays only when paidForTests is set, and the card draw rebuilt from saved
 * inventory. The draw test launches without reaching the title and calls DrawManager directly.
 */
using Xunit;

public class ServiceTests
{
	[Fact]
	public void AFollowRewardShowsTheLocalizedAlertWithTheStarsGiven()
	{
		Room.Title();
		Player.Tap("TopBarManager.OnStar");
		// Following once shows an alert with 60 stars. The alert is gone three seconds later.
		Player.Tap("FreeChargeLayer.OnSocialEvent YOUTUBE");
		Player.Wait(0.6f);
		Assert.Contains("detail: \"You got 60 stars!\"", Player.Show());
		Assert.Contains("goldLabel: \"60\"", Player.Show());
		Player.Wait(3f);
		Assert.False(Game.Open<AlertLayer>());
		// The joined row shows its done button; its join button is gone.
		SocialType row = Game.On<SocialType>(r => r.type == FreeChargeLayer.SOCIAL_TYPE.YOUTUBE);
		Assert.True(row.btns[1].activeSelf);
		// After the follow, the row's join button, index 0, is hidden, so a second claim cannot be
		// tapped and the stars stay at 60.
		Assert.Contains("btns[0] is not on screen", Assert.Throws<System.InvalidOperationException>(() => Player.Tap("FreeChargeLayer.OnSocialEvent YOUTUBE")).Message);
		Assert.Equal(60, UserInfoManager.Instance.userStar);
		Game.NoErrors();
	}

	[Fact]
	public void AnUnpaidPurchaseGivesNothingAndAPaidStarPackAdds6000Stars()
	{
		Room.Title();
		Player.Tap("TopBarManager.OnStar");
		Player.Tap("FreeChargeLayer.OnBuy INAPP_1");
		Assert.Equal(0, UserInfoManager.Instance.userStar);

		Day7InappManager.paidForTests = true;
		Player.Tap("FreeChargeLayer.OnBuy INAPP_1");
		Assert.Equal(6000, UserInfoManager.Instance.userStar);
		Assert.Contains("starLabel: \"6000\"", Player.Show());
		Assert.Contains("goldLabel: \"6000\"", Player.Show());
		Game.NoErrors();
	}

	[Fact]
	public void TheDrawGivesOnlyUnownedCardsAndACompletedSetGivesNone()
	{
		// Waiting for any scene is enough here, because the test drives DrawManager directly.
		string prefs = Game.Launch();
		Game.Until(() => Game.Scene != null);
		DrawManager.Instance.OnBuyToSetDrawItem(DrawSetType.SET_1);
		UserInfoManager.Instance.PossessItem(2021);

		// The pocket is built again from the data and the kept inventory.
		Game.Launch(prefs);
		Game.Until(() => Game.Scene != null);
		Assert.True(DrawManager.Instance.IsSetComplete(DrawSetType.SET_1));
		List<int> drawn = new List<int>();
		// The loop draws until Draw returns null. SET_1 bought and 2021 held leave only the seven
		// listed cards, each of which becomes owned as it is drawn.
		for (DrawItem item; (item = DrawManager.Instance.Draw()) != null;) drawn.Add(item.itemNum);
		Assert.Equal(new[] { 2022, 2031, 2032, 2041, 2042, 2051, 2052 }, drawn.OrderBy(n => n));
		Assert.True(drawn.All(UserInfoManager.Instance.IsPossessItem));
		// With 2021 held and 2022 drawn, SET_2 has no unowned card left, so it yields no number.
		Assert.Null(DrawManager.Instance.GetDrawItemRandomNum(DrawSetType.SET_2));
		Game.NoErrors();
	}
}
