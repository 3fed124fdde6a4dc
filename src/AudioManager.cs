/*
 * Wraps the static AudioController calls for the rest of the game. Clips can be registered under a
 * category at runtime, music is started by ID without restarting the track already playing, and
 * sound effects are played by ID. Empty IDs are ignored.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager> {
	AudioController mController;
	// Use this for initialization
	
	void Awake()
	{
		mController = GetComponent<AudioController>();
	}
	
	void Start()
	{
		// Writes each stored volume back to itself; if these members are properties, their setters
		// run once at startup.
		Singleton<UserInfoManager>.Instance.bgmVolume = Singleton<UserInfoManager>.Instance.bgmVolume;
		Singleton<UserInfoManager>.Instance.sfxVolume = Singleton<UserInfoManager>.Instance.sfxVolume;
	}
	
	public void AddAudioClip(AudioCategory _category, AudioClip _clip)
	{
		// All Audio Item
		AudioItem ai = new AudioItem();
		ai.Name = _clip.name;
		// Only clips in the category named "Bgm" loop.
		if("Bgm".Equals(_category.Name))
			ai.Loop = AudioItem.LoopMode.LoopSubitem;

		ai.subItems = new AudioSubItem[1];

		AudioSubItem asi = new AudioSubItem();
		asi.Clip = _clip;
		ai.subItems[0] = asi;
		// Add Into AudioController
		
		AudioController.AddToCategory(_category, ai);
	}
	
	/// <summary>
	/// Play Audio with it's ID(Audio ID based on Inspector's View)
	/// </summary>
	public void PlayBGM(string _audioID)
	{
		if(string.IsNullOrEmpty(_audioID))
			return;
		
		// The ID "STOP" stops the music instead of looking up a clip.
		if(string.Equals(_audioID, "STOP"))
		{
			StopBGM();
			return;
		}
		//중복 bgm 호출 체크.
		AudioObject current = AudioController.GetCurrentMusic();
		if(current != null) 
		{
			// A request for the track already playing does nothing, so it does not restart.
			if( current.audioID != _audioID )
				AudioController.PlayMusic(_audioID);
		}
		else 
		{
			AudioController.PlayMusic(_audioID);
		}
	}
	public void StopBGM()
	{
		AudioController.StopMusic();
	}
	public void PlaySFX(string _audioID)
	{
		if(string.IsNullOrEmpty(_audioID))
			return;
		
		AudioController.Play(_audioID);
	}
}
