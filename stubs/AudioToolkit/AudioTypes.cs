// Stand-in for Audio Toolkit's data classes (ClockStone): AudioCategory, AudioItem, AudioSubItem and AudioObject (a playing item whose time follows game time).
using UnityEngine;

public class AudioCategory
{
	public string Name;
	public float Volume { get; set; } = 1f;
}

public class AudioItem
{
	public enum LoopMode { DoNotLoop = 0, LoopSubitem = 1 }
	public string Name;
	public LoopMode Loop;
	public AudioSubItem[] subItems;
	internal AudioCategory category;
}

public class AudioSubItem
{
	public AudioClip Clip;
}

public class AudioObject
{
	readonly AudioItem mItem;
	float mBase, mSince;
	bool mPaused;

	internal AudioObject(AudioItem _item)
	{
		mItem = _item;
		mSince = Time.time;
	}

	public string audioID { get { return mItem.Name; } }

	float length
	{
		get
		{
			AudioSubItem s = mItem.subItems != null && mItem.subItems.Length > 0 ? mItem.subItems[0] : null;
			return s != null && s.Clip != null ? s.Clip.length : 0f;
		}
	}

	// Seconds played: a looping item starts over at its end, another one stops there.
	public float audioTime
	{
		get
		{
			float t = mPaused ? mBase : mBase + Time.time - mSince;
			float len = length;
			if (len <= 0f) return t;
			return mItem.Loop == AudioItem.LoopMode.LoopSubitem ? t % len : System.Math.Min(t, len);
		}
		set { mBase = value; mSince = Time.time; }
	}

	public float timeUntilEnd { get { return System.Math.Max(0f, length - audioTime); } }

	internal void SetPaused(bool _paused)
	{
		if (_paused == mPaused) return;
		if (_paused) mBase = audioTime; else mSince = Time.time;
		mPaused = _paused;
	}
}
