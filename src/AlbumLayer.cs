/*
 * Plays one track for a chosen entry, showing its picture, a seekable progress bar and a lyrics
 * panel, then brings back the earlier music on exit. Set saves the music that was playing, starts
 * the new track and caches its audio object and length. Update and OnPlayBarChange then read those
 * each frame and on drag release. StartLayer hooks the slider release and hides the bottom bar,
 * and EndLayer undoes both and resumes the old track. mIsAnim blocks new panel animations until
 * the running one ends, and mIsIllust records which panel transition comes next.
 */
using UnityEngine;
using System.Collections;

public class AlbumLayer : BCLayer {

	public UI2DSprite illust;
	public UISlider slider;

	public UILabel musicName;
	public UILabel playCurrentTime;
	public UILabel playEntireTime;

	public GameObject lyrics;
	
	public UIScrollView lyricsScroll;

	public GameObject[] btns;
	
	private string mMusicName;
	private string mOldMusicName;
	
	private string mEndTimeText;
	/// <summary>
	/// Track length in seconds, taken once when the track starts; it is the denominator for the
	/// slider share and the multiplier for seeking.
	/// </summary>
	private float mEndTime;
	
	/// <summary>
	/// Handle to the track started in Set: Update reads its play time and OnPlayBarChange writes it
	/// to seek.
	/// </summary>
	private AudioObject mAudioObj;

	private bool mIsIllust = false;
	private bool mIsAnim = false;

	public override void StartLayer()
	{
		base.StartLayer();
		this.gameObject.SetActive(true);
		
		slider.onDragFinished += OnPlayBarChange;
	    BaseScene.Instance.BottomActive(false, false);
	}
	
	public override void EndLayer()
	{
		base.EndLayer();
		this.gameObject.SetActive(false);
		
		slider.onDragFinished -= OnPlayBarChange;
		
		// Resumes the music id saved in Set, and unpauses in case the user left while this track
		// was paused.
		Singleton<AudioManager>.Instance.PlayBGM (mOldMusicName);
		AudioController.UnpauseMusic (0f);
        BaseScene.Instance.BottomActive(true, false);
    }

	public void Set(SNSData _data)
	{
		btns[0].SetActive (false);
		btns[1].SetActive (true);
		
		lyrics.SetActive (false);
		
		// Must be read before PlayBGM replaces the current music, or EndLayer would restore the
		// new track instead of the old one.
		mOldMusicName = AudioController.GetCurrentMusic().audioID;
		Singleton<AudioManager>.Instance.PlayBGM (_data.musicFile);

		// Read after PlayBGM so it refers to the new track; timeUntilEnd at this point is the full
		// length.
		mAudioObj = AudioController.GetCurrentMusic();
		musicName.text = _data.musicName;

		mEndTimeText = GetMusicTime(mAudioObj.timeUntilEnd);
		mEndTime = mAudioObj.timeUntilEnd;

		playCurrentTime.text = "00:00";
		playEntireTime.text = mEndTimeText;

		slider.value = 0f;

		CutInfo info = Singleton<UserInfoManager>.Instance.GetIllustOrMinicutInfo (_data.fileName);

		if (string.Equals(_data.fileName, "leo_mini_5"))
		{
			illust.transform.localPosition = new Vector3 (0f, 55f, 0f);
		}
		else
		{
			illust.transform.localPosition = Vector3.zero;
		}
		
		illust.sprite2D = LoadImg (info);
		illust.MakePixelPerfect();
		
		Animation animation = GetComponent<Animation>();
		lyrics.SetActive(false);

		// Samples the title clip at 1 s so the title panel is in its shown pose at once, without
		// playing the clip.
		animation["Album_Title_Show"].clip.SampleAnimation(this.gameObject, 1f);

		mIsAnim = false;
		mIsIllust = false;
	}

	private void Update()
	{
		playCurrentTime.text = GetMusicTime (mAudioObj.audioTime);

		// Slider position is the share of the track played so far, e.g. 45 s into a 180 s track
		// gives 0.25. It is left alone while held, so a drag keeps its place until the release seeks.
		if (!UICamera.IsPressed(slider.gameObject))
			slider.value = (mAudioObj.audioTime / mEndTime);
	}

	#region OnClick Button
	public void OnPlay()
	{
		btns[0].SetActive (false);
		btns[1].SetActive (true);
		
		AudioController.UnpauseMusic(0f);
	}
	
	public void OnPause()
	{
		btns[0].SetActive (true);
		btns[1].SetActive (false);
		
		AudioController.PauseMusic(0f);
	}

	public void OnBack()
	{
		EndLayer ();
		Singleton<AudioManager>.Instance.PlaySFX ("button");
	}

	public void OnViewLyrics()
	{
		if (mIsAnim) {
			return;
		}

		// After HideTitle has set mIsIllust, this brings the title back in; otherwise it resets
		// the lyrics scroll to its top and slides the lyrics in.
		if (mIsIllust) {
			mIsAnim = true;
			mIsIllust = false;
			StartCoroutine (ShowTitle ());
		} else {
			mIsAnim = true;
			lyricsScroll.SetDragAmount (0f, 0f, false);
			lyricsScroll.panel.clipOffset = new Vector2 (0f, 43f);
			lyricsScroll.transform.localPosition = new Vector3 (0f, 0f, 0f);
			lyrics.SetActive (true);
			StartCoroutine (ShowLyrics ());
		}
	}

	public void OnHideLyrics()
	{
		if (mIsAnim) {
			return;
		}
		mIsAnim = true;
		StartCoroutine (HideTitle ());
	}

	IEnumerator ShowLyrics()
	{
		Animation animation = GetComponent<Animation> ();
		animation.Play ("Show_Lyrics");

		while (animation.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		mIsAnim = false;
	}

	IEnumerator HideTitle()
	{
		Animation animation = GetComponent<Animation>();
		animation.Play("Album_Title_Hide");

		while (animation.isPlaying) {
			yield return new WaitForEndOfFrame ();
		}

		mIsAnim = false;
		mIsIllust = true;
		lyrics.SetActive(false);
	}

	IEnumerator ShowTitle()
	{
		Animation animation = GetComponent<Animation>();
		animation.Play("Album_Title_Show");
		while (animation.isPlaying) {
			yield return new WaitForEndOfFrame ();
		}

		mIsAnim = false;
	}
	
	public void OnPlayBarChange()
	{
		// Seeks to the released slider share of the track, e.g. 0.5 of a 180 s track jumps to 90
		// s.
		mAudioObj.audioTime = slider.value * mEndTime;
	}
	#endregion
	
	Sprite LoadImg(CutInfo _info)
	{
		Sprite sprite = null;
		
		string url = _info.cutName;
	
		string downLoadUrl = string.Empty;
		
		// Minicuts and all other cut types live in separate asset bundles; the sprite is then
		// looked up by cutName in the chosen one.
		if(_info.type.Equals ((int)CutInfo.TYPE.MINICUT))
		{
			downLoadUrl = "https://cdn.example/DuckOfTheDuck_Global/Android/Minicut.assetBundle";
		}
		else
		{
			downLoadUrl = "https://cdn.example/DuckOfTheDuck_Global/Android/Illust.assetBundle";
		}

		sprite = Singleton<AssetBundleManager>.Instance.getAssetBundle (downLoadUrl).LoadAsset<Sprite>(url);

		return sprite;
	}

	string GetMusicTime(float _time)
	{
		string retVal = string.Empty;
		// Rounds up to whole seconds, then splits into minutes and seconds: 125.3 s becomes 126,
		// shown as 02:06.
		int time = Mathf.CeilToInt(_time);
			
		retVal = string.Format("{0:D2}:{1:D2}", time / 60, time % 60);

		return retVal;
	}
}
