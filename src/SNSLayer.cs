/*
 * Feed screen that copies the user's stored messages into two lists: every message, and a
 * favorites list holding only messages whose character number is HAYAN. Views read them by index.
 * The copy is rebuilt on each open, and whenever the SNS-data-added event fires while the object
 * is enabled, after which the data-change event is raised. Opening also clears two saved alarm
 * flags and saves to the cloud. Closing may offer a pending spin-off, and drawing closes this
 * layer before the draw layer opens.
 */
using System.Collections.Generic;
using UnityEngine;

public class SNSLayer : BCLayer
{
	public UIToggle[] tabs;

	public GameObject drawBtn;

	private List<SNSData> mMessageList = new List<SNSData>();

	private List<SNSData> mFavoriteMessageList = new List<SNSData>();

	public int GetMessageCount
	{
		get
		{
			return mMessageList.Count;
		}
	}

	public int GetFavoriteMessageCount
	{
		get
		{
			return mFavoriteMessageList.Count;
		}
	}

	private void OnEnable()
	{
		// Subscribed only while enabled; messages added while hidden are picked up by the rebuild
		// at the start of StartLayer.
		Singleton<EventManager>.Instance.OnSNSDataAdd += MessageDataInit;
	}

	private void OnDisable()
	{
		Singleton<EventManager>.Instance.OnSNSDataAdd -= MessageDataInit;
	}

	public override void StartLayer()
	{
		base.StartLayer();
		MessageDataInit();
		// The draw button follows the all-endings-viewed flag and is re-checked on every open.
		if (Singleton<UserInfoManager>.Instance.viewAllEnding)
		{
			drawBtn.SetActive(true);
		}
		else
		{
			drawBtn.SetActive(false);
		}
		base.gameObject.SetActive(true);
		// Both alarm flags are cleared before album alarm listeners are notified, so those
		// listeners see the cleared state.
		Prefs.Save("fullAlrarmKey", false);
		Prefs.Save("teaserAlrarmKey", false);
		if (Singleton<EventManager>.Instance.OnAlbumAlarm != null)
		{
			Singleton<EventManager>.Instance.OnAlbumAlarm();
		}
		Singleton<CloudManager>.Instance.DataSave();
	}

	public override void EndLayer()
	{
		base.EndLayer();
		base.gameObject.SetActive(false);
		// The pending spin-off flag is consumed here, so the prompt appears at most once per
		// request. The poster toggles are indexed by character value minus one, so for example
		// character value 3 selects toggle 2.
		if (Singleton<EventManager>.Instance.spinOffCheck)
		{
			Singleton<EventManager>.Instance.spinOffCheck = false;
			CHARACTERS spinChr = Singleton<EventManager>.Instance.spinChr;
			Profile profile = Singleton<CharacterManager>.Instance.GetProfile(spinChr);
			WaitScene.Instance.posterLayer.UpdateInfo(spinChr);
			WaitScene.Instance.posterLayer.manToggles[(int)spinChr - 1].Set(true, true);
			// For TW the profile's full name is used; other languages join the first and last name
			// with a space.
			string chrName = ((!(BaseScene.LANGUAGE_TYPE == "TW")) ? string.Format("{0} {1}", profile.firstName, profile.lastName) : profile.fullName);
			string message = string.Format(Localization.Get("Text_112"), chrName);
			PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_344"), message, true, Singleton<EventManager>.Instance.OnSpinoff, null, true);
		}
	}

	/// <summary>
	/// Fresh lists are built on every call, so repeated events never duplicate entries.
	/// </summary>
	private void MessageDataInit()
	{
		mMessageList = new List<SNSData>();
		mFavoriteMessageList = new List<SNSData>();
		for (int i = 0; i < Singleton<UserInfoManager>.Instance.GetSNSMessageListCount; i++)
		{
			mMessageList.Add(Singleton<UserInfoManager>.Instance.GetMessageData(i));
			if (Singleton<UserInfoManager>.Instance.GetMessageData(i).chrNum.Equals((int)CHARACTERS.HAYAN))
			{
				mFavoriteMessageList.Add(Singleton<UserInfoManager>.Instance.GetMessageData(i));
			}
		}
		if (!object.Equals(Singleton<EventManager>.Instance.OnSNSDataChange, null))
		{
			Singleton<EventManager>.Instance.OnSNSDataChange();
		}
	}

	public SNSData GetMessageData(int _index, bool isFavorite = false)
	{
		if (isFavorite)
		{
			// An index at or past the end returns null rather than throwing, e.g. index 5 on a
			// 5-message list; SNSMessage.UpdateData hides its row on null.
			if (_index >= mFavoriteMessageList.Count)
			{
				return null;
			}
			return mFavoriteMessageList[_index];
		}
		if (_index >= mMessageList.Count)
		{
			return null;
		}
		return mMessageList[_index];
	}

	public void OnClose()
	{
		EndLayer();
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}

	public void OnDraw()
	{
		Draw();
		Singleton<AudioManager>.Instance.PlaySFX("button");
		Singleton<CloudManager>.Instance.DataSave();
	}

	/// <summary>
	/// isDrawing is set before this layer ends and the draw layer is added.
	/// </summary>
	private void Draw()
	{
		Singleton<DrawManager>.Instance.isDrawing = true;
		EndLayer();
		WaitScene.Instance.AddLayer(WaitScene.Instance.drawLayer);
		Singleton<CloudManager>.Instance.DataSave();
	}

	public void OnTab()
	{
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
}
