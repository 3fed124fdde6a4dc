/*
 * A first launch passes permission and login. A relaunch on the same storage must reach the title
 * without passing either, with only the title on the scene stack.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchAsksPermissionAndLoginThenASecondLaunchGoesStraightToTheTitle()
	{
		string prefs = Room.Title();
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
