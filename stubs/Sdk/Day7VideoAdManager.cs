// Stand-in for the maker's rewarded video ads (Day7VideoAdManager): the video plays at once and reports finished.
using System;
using UnityEngine;

public class Day7VideoAdManager : MonoBehaviour
{
	public event Action Day7VideoAdFinished;

	public void ShowVideoAd()
	{
		Debug.Log("Day7VideoAdManager: video ad played");
		if (Day7VideoAdFinished != null) Day7VideoAdFinished();
	}
}
