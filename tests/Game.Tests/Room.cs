/// <summary>
/// Brings a player to the hub (WaitScene) through the start and taps, for tests of what follows.
/// </summary>
static class Room
{
	/// <summary>A first launch: guest login, resource download, skipped prologue, name entry. Returns the prefs folder.</summary>
	public static string Enter(string _prefs = null)
	{
		_prefs = Title(_prefs);
		Player.Tap("TitleScene.OnGameStart");
		Player.Tap("ResourcesPop.OnClick");
		Game.InScene("PrologueScene");
		Player.Tap("PrologueScene.BackPressed");
		Player.Tap("PopupLayer.OnPopupEvent");
		Game.InScene("PansignScene");
		Name("Anna", "Lee", "5", "20");
		Player.Tap("PansignEntry.OnEntry");
		Player.Tap("PopupLayer.OnPopupEvent");
		Game.InScene("WaitScene");
		return _prefs;
	}

	/// <summary>A first launch to the title: permission, guest login.</summary>
	public static string Title(string _prefs = null)
	{
		_prefs = Game.Launch(_prefs);
		Game.Until(() => Game.Scene == "PermissionScene");
		Player.Tap("PermissionScene.OnAgree");
		Game.Until(() => Game.Open<LoginLayer>());
		Player.Tap("LoginLayer.OnGuest");
		Player.Tap("GuestLayer.OnGuest");
		Game.InScene("TitleScene");
		return _prefs;
	}

	static string sRoom;

	/// <summary>A fresh storage copied from one first launch to the hub (played once), for a later launch.</summary>
	public static string Copy()
	{
		sRoom ??= Enter();
		string prefs = Directory.CreateTempSubdirectory("game-prefs").FullName;
		foreach (string f in Directory.GetFiles(sRoom)) File.Copy(f, Path.Combine(prefs, Path.GetFileName(f)));
		return prefs;
	}

	/// <summary>A later launch with that storage: title, then game start.</summary>
	public static void Reenter(string _prefs)
	{
		Game.Launch(_prefs);
		Game.InScene("TitleScene");
		Player.Tap("TitleScene.OnGameStart");
		Game.InScene("WaitScene");
	}

	/// <summary>Types into the entry's fields as a player does: each field's change handler follows its typing.</summary>
	public static void Name(string _first, string _last, string _month, string _day)
	{
		Player.Tap("PansignEntry.OnFirstChange");
		Player.Type("PansignEntry.firstName " + _first);
		Player.Type("PansignEntry.lastName " + _last);
		Player.Type("PansignEntry.month " + _month);
		Player.Tap("PansignEntry.OnMonthChange");
		Player.Type("PansignEntry.day " + _day);
		Player.Tap("PansignEntry.OnDayChange");
	}
}
