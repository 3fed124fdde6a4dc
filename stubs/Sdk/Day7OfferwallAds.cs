// Stand-in for the maker's offerwall and analytics (Day7OfferwallAds): opens no offerwall and completes no offer; the Send* calls only log.
using System;
using UnityEngine;

public class Day7OfferwallAds : SA.Common.Pattern.Singleton<Day7OfferwallAds>
{
	public static event Action<int> Event_OfferwallSuccess;

	static Day7OfferwallAds()
	{
		Engine.OnReset += () => Event_OfferwallSuccess = null;
	}

	// Test-only: an offer completed for _point stars. Nothing in the game or the stand-ins calls it.
	public static void OfferwallSuccessForTests(int _point)
	{
		if (Event_OfferwallSuccess != null) Event_OfferwallSuccess(_point);
	}

	public void ShowOfferwall4() { Debug.Log("Day7OfferwallAds: offerwall (stand-in opens none)"); }
	public void SendBuy(string orderId, string productId, string productName, double price) { Debug.Log("Day7OfferwallAds: buy " + productId + " " + price); }
	public void SendRetention(string name) { Debug.Log("Day7OfferwallAds: retention " + name); }
	public void SendFirstTimeExperience(string name) { Debug.Log("Day7OfferwallAds: first time " + name); }
}
