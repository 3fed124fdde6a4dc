// Stand-in for Audio Toolkit's AudioController (ClockStone): keeps categories, items (a prefab's SoundFX items from its inspector) and the current music by id; plays no sound.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	static readonly Dictionary<string, AudioCategory> sCategories = new Dictionary<string, AudioCategory>();
	static readonly Dictionary<string, AudioItem> sItems = new Dictionary<string, AudioItem>();
	static AudioObject sMusic;
	/// <summary>The ids of the SoundFX items this prefab holds, blank clips (the scene gives them).</summary>
	[SerializeField] string mSoundFX = "";

	static AudioController()
	{
		Engine.OnReset += () => { sCategories.Clear(); sItems.Clear(); sMusic = null; };
	}

	void Awake()
	{
		foreach (string id in mSoundFX.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
			AddToCategory(GetCategory("SoundFX"), new AudioItem { Name = id, subItems = new[] { new AudioSubItem { Clip = new AudioClip { name = id } } } });
	}

	// The categories of the original prefab ("Bgm", "SoundFX") are made on first use.
	public static AudioCategory GetCategory(string name)
	{
		AudioCategory c;
		if (!sCategories.TryGetValue(name, out c))
			sCategories[name] = c = new AudioCategory { Name = name };
		return c;
	}

	public static void AddToCategory(AudioCategory category, AudioItem audioItem)
	{
		audioItem.category = category;
		sItems[audioItem.Name] = audioItem;
	}

	static AudioItem Find(string audioID)
	{
		AudioItem item;
		if (audioID != null && sItems.TryGetValue(audioID, out item)) return item;
		Debug.LogWarning("Audio item not found: " + audioID);
		return null;
	}

	public static AudioObject Play(string audioID)
	{
		AudioItem item = Find(audioID);
		return item == null ? null : new AudioObject(item);
	}

	// An unknown id leaves the current music playing.
	public static AudioObject PlayMusic(string audioID)
	{
		AudioItem item = Find(audioID);
		if (item != null) sMusic = new AudioObject(item);
		return item == null ? null : sMusic;
	}

	public static bool StopMusic()
	{
		bool had = sMusic != null;
		sMusic = null;
		return had;
	}

	public static bool PauseMusic(float fadeOut)
	{
		if (sMusic == null) return false;
		sMusic.SetPaused(true);
		return true;
	}

	public static bool UnpauseMusic(float fadeIn)
	{
		if (sMusic == null) return false;
		sMusic.SetPaused(false);
		return true;
	}

	public static AudioObject GetCurrentMusic()
	{
		return sMusic;
	}
}
