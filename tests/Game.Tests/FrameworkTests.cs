/*
 * Checks the scene manager's stack actions, the back key, and which taps Player.Tap lets through.
 * Go sends an action straight to BCSceneManager and waits for the expected scene. Back sends the
 * back key and waits one second. Refused returns the message of the InvalidOperationException that
 * Player.Tap throws for a button the player cannot reach.
 */
using UnityEngine;
using Xunit;
using static BCSceneManager.ACTION;

public class FrameworkTests
{
	static void Go(BCSceneManager.ACTION _action, string _scene, string _expect)
	{
		BCSceneManager.Instance.Action(_action, _scene);
		Game.InScene(_expect);
	}

	[Fact]
	public void PushPopAndUnwindFollowTheStackAndPushForAddKeepsTheSceneBelow()
	{
		Room.Title();
		// Kept so the test can check that the push-for-add and the pop return the very same title
		// object.
		BCScene title = BCSceneManager.Instance.CurrentScene();

		Go(ACTION_PUSHFORADD, "MemoryScene", "MemoryScene");
		Assert.False(title.gameObject.activeSelf);
		Go(ACTION_POP, null, "TitleScene");
		Assert.Same(title, BCSceneManager.Instance.CurrentScene());
		Assert.True(title.gameObject.activeSelf);

		Go(ACTION_PUSH, "PandoraScene", "PandoraScene");
		// A plain push destroys the scene below it. Unity's overloaded == reports a destroyed
		// object as null, which Assert.Null on the reference would not.
		Assert.True(title == null);
		Go(ACTION_PUSH, "MemoryScene", "MemoryScene");
		Assert.Equal(new[] { "TitleScene", "PandoraScene", "MemoryScene" }, BCSceneManager.Instance.sceneStack);
		Go(ACTION_POP, null, "PandoraScene");
		Assert.Equal(new[] { "TitleScene", "PandoraScene" }, BCSceneManager.Instance.sceneStack);

		Go(ACTION_PUSH, "MemoryScene", "MemoryScene");
		// Popping by name removes every scene above the title in one step, and nothing of them
		// remains on screen.
		Go(ACTION_POPFORNAME, "TitleScene", "TitleScene");
		Assert.Equal(new[] { "TitleScene" }, BCSceneManager.Instance.sceneStack);
		Assert.True(BCSceneManager.Instance.CurrentScene().gameObject.activeSelf);
		Assert.DoesNotContain("PandoraScene", Player.Show());
		Assert.DoesNotContain("MemoryScene", Player.Show());
		Game.NoErrors();
	}

	[Fact]
	public void BackClosesTheTopLayerItMayCloseAWaitLayerFollowsAndOnTheLastSceneBackExits()
	{
		Room.Title();
		Assert.True(Game.Open<AttendanceLayer>());
		Back();
		Assert.False(Game.Open<AttendanceLayer>());

		PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, "Notice", "Back is locked", _useBackKey: false);
		// A popup made with _useBackKey false ignores the back key and stays until its own close
		// is tapped.
		Back();
		Assert.Contains("Back is locked", Player.Show());
		Player.Tap("PopupLayer.OnClose");
		Assert.False(Game.Open<PopupLayer>());

		PopupManager.Instance.CallAlert(string.Empty, "first", true);
		PopupManager.Instance.CallWaitPopup(PopupManager.POPUP_TYPE.OK, "Notice", "second");
		// The wait popup queues behind the alert: after one second only the alert shows, and the
		// popup opens once the alert has gone.
		Player.Wait(1f);
		Assert.Contains("first", Player.Show());
		Assert.False(Game.Open<PopupLayer>());
		Game.Until(() => Game.Open<PopupLayer>());
		Assert.False(Game.Open<AlertLayer>());
		Assert.Contains("second", Player.Show());
		Back();
		Assert.False(Game.Open<PopupLayer>());

		// No layer left: Back leaves the last scene, and the game ends.
		Assert.Equal(0, BCSceneManager.Instance.CurrentScene().GetLayerCount());
		Back();
		Assert.True(Engine.quitRequested);
		// The title stays on the stack, because the back key asks the engine to quit instead of
		// popping.
		Assert.Equal(new[] { "TitleScene" }, BCSceneManager.Instance.sceneStack);
		Game.NoErrors();
	}

	static void Back()
	{
		BCSceneManager.Instance.Action(ACTION_BACKKEY);
		Player.Wait(1f);
	}

	static string Refused(string _tap)
	{
		// Assert.Throws wants exactly InvalidOperationException, not a subclass, and it fails when
		// the tap goes through.
		return Assert.Throws<System.InvalidOperationException>(() => Player.Tap(_tap)).Message;
	}

	[Fact]
	public void ATapReachesOnlyAButtonTheGameShowsAndHasOnAndNothingUnderAPopup()
	{
		PurchaseTests.Hub();
		Player.Tap("WaitScene.OnPoster");
		Player.Wait(3f);
		Player.Tap("PosterLayer.UpdateInfo WOOBIN");
		Assert.Contains("openLock[0] is not on screen", Refused("SecretCard.OnStoryView"));
		Player.Tap("TopBarManager.OnStar");
		Assert.Contains("SocialType(type=INSTAGRAM) is not on screen", Refused("FreeChargeLayer.OnSocialEvent INSTAGRAM"));
		Player.Tap("FreeChargeLayer.OnClose");
		Player.Tap("PopupLayer.OnClose");
		Player.Tap("TopBarManager.OnBack");
		Player.Wait(3f);
		// A set with one part owned shows no buy: its parts are bought one by one.
		UserInfoManager.Instance.PossessItem(111);
		Player.Tap("WaitScene.OnShopOpen SetItemInfo(setItemNum=110).setItem");
		Player.Wait(6f);
		Assert.Contains("btns[0] is not on screen", Refused("ShopLayer.OnBuy 110"));
		Assert.Contains("previewBtn is not on screen", Refused("ShopLayer.OnPreview 110"));
		Player.Tap("TopBarManager.OnBack");
		Player.Wait(3f);
		Player.Tap("WaitScene.OnMission");
		Assert.Contains("0/1", Player.Show());
		Assert.Contains("btns[1] is not on screen", Refused("Mission(missionNum=5).OnReward"));
		Player.Tap("MissionLayer.OnClose");
		Player.Tap("WaitScene.OnDateRoom");
		Game.InScene("DateRoomScene");
		Assert.Contains("btns[1] is not on screen", Refused("DateRoomScene.OnEquip"));
		Player.Tap("DateRoomScene.OnBuy");
		Player.Tap("DateBuyLayer.OnBuy");
		Assert.Contains("Not enough stars", Player.Show());
		// The refusal popup blocks every tap beneath it, including the top bar's back, until it is
		// closed. The later preview then goes through.
		Assert.Contains("is under PopupLayer", Refused("DateRoomScene.OnPreview"));
		Assert.Contains("is under PopupLayer", Refused("TopBarManager.OnBack"));
		Assert.Equal(0, UserInfoManager.Instance.userStar);
		Assert.Equal(CHARACTERS.HEROINE, UserInfoManager.Instance.coupleLook);
		Player.Tap("PopupLayer.OnClose");
		Player.Tap("DateRoomScene.OnPreview");
		Game.NoErrors();
	}
}
