using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchAsksPermissionAndLoginThenASecondLaunchGoesStraightToTheTitle()
	{
		string prefs = Game.Launch();
		Game.Until(() => Game.Scene == "PermissionScene");
		Player.Tap("PermissionScene.OnAgree");
		Game.Until(() => Game.Open<LoginLayer>());
		Player.Tap("LoginLayer.OnGuest");
		Player.Tap("GuestLayer.OnGuest");
		Game.InScene("TitleScene");
		Assert.Contains("goldLabel: \"0\"", Player.Show());
		Game.NoErrors();

		Game.Launch(prefs);
		bool asked = false;
		Game.Until(() => { asked |= Game.Open<LoginLayer>() || Game.Scene == "PermissionScene"; return Game.Scene == "TitleScene"; });
		Assert.False(asked);
		Assert.Equal(new[] { "TitleScene" }, BCSceneManager.Instance.sceneStack);
		Game.NoErrors();
	}
}
