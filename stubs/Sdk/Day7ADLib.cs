// Stand-in for the maker's ad library (Day7ADLib): Init reports success on the next frame, the ad-free flag is kept, ads are only logged;
// the end ad is the last screen before leaving, so once shown the game ends, as the end ad's exit does.
using System;
using System.Collections;
using UnityEngine;

public class Day7ADLib : SA.Common.Pattern.Singleton<Day7ADLib>
{
	public enum Brand { _ALSAVIO }
	public enum Orientation { Portrait }
	public enum AniType { scale }

	public static event Action<bool> InitAdComplete;

	static Day7ADLib()
	{
		Engine.OnReset += () => InitAdComplete = null;
	}

	bool mAdFree;
	public bool isInitSuccess { get; private set; }
	public bool isClosedADFront { get; set; }

	public void Init(Brand brand, Orientation orientation, Vector2 resolution, SystemLanguage language)
	{
		StartCoroutine(InitNextFrame());
	}

	IEnumerator InitNextFrame()
	{
		yield return null;
		isInitSuccess = true;
		if (InitAdComplete != null) InitAdComplete(true);
	}

	public bool isUseDay7Ad() { return true; }
	public void SetAdFree() { mAdFree = true; }
	public bool GetAdFree() { return mAdFree; }
	public void ShowADFront(AniType aniType) { Log("front ad"); }
	public void ShowADMid(AniType aniType) { Log("mid ad"); }
	public void ShowADEnd() { Log("end ad"); Application.Quit(); }
	public void ShowADMainIcon() { Log("main icon shown"); }
	public void HideADMainIcon() { Log("main icon hidden"); }

	void Log(string _what)
	{
		Debug.Log("Day7ADLib: " + _what + (mAdFree ? " (ad-free)" : ""));
	}
}
