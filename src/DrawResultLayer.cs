/*
 * Shows a drawn item, grants its rewards, and offers a paid or video-ad redraw or keeping the
 * item. DrawLayer calls SetDrawInfo before adding this layer, and SetDrawInfo queues reward
 * messages and saves. OnReDraw removes those queued messages, asks DrawManager to redraw and
 * closes this layer. While this object is enabled, the video ad's finish event also calls
 * OnReDraw. OnPossess closes both draw layers and opens the SNS layer on a tab chosen by the
 * item's set type.
 */
using UnityEngine;

public class DrawResultLayer : BCLayer {

	public UISprite itemImg;
	public UILabel detail;
	public GameObject videoBtn;

	private DrawItem mDrawItem;
	private DrawSet mDrawSet;
	static System.Action rq;
	/// <summary>
	/// Lets the mission count be added once per draw session: StartLayer clears it and only
	/// OnPossess sets it again, so redraws in between add nothing.
	/// </summary>
	bool mCanMissionCount = true;
	
	void OnEnable()
	{
		Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished += OnReDraw;
	}

	void OnDisable()
	{
		Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished -= OnReDraw;
	}

	/// <summary>
	/// The video re-draw button is hidden when alsavio ads are off.
	/// </summary>
	private void Start()
	{
		if (!Day7ADLib.Instance.isUseDay7Ad()) {
			videoBtn.SetActive(false);
		}
	}

	public override void StartLayer()
	{
		base.StartLayer();
		this.gameObject.SetActive(true);

		if (mCanMissionCount) {
			mCanMissionCount = false;
			Singleton<MissionManager>.Instance.AddMissionCount(2, 1);
		}

		Singleton<AudioManager>.Instance.PlaySFX ("drawResult");
	}
	
	public override void EndLayer()
	{
		base.EndLayer();
		this.gameObject.SetActive(false);
	}

	public void SetDrawInfo(DrawItem _item)
	{
		mDrawItem = _item;
		
		DrawSetType setType = (DrawSetType)mDrawItem.setType;
		mDrawSet = Singleton<DrawManager>.Instance.GetDrawSet (setType);

		// item_4 has art per language: TW picks the TW sprite, and any other language picks the EN
		// one.
		if (mDrawSet.imgName.Equals ("item_4")) 
		{
			if (BaseScene.LANGUAGE_TYPE == "TW")
			{
				itemImg.spriteName = "item_4_TW";
			} else 
			{
				itemImg.spriteName = "item_4_EN";
			}
		} else 
		{
			itemImg.spriteName = mDrawSet.imgName;
		}
					
		detail.text = string.Format( Localization.Get("Text_102"), _item.name);
		
		// A redraw takes back only the messages this draw brings.
		Singleton<UserInfoManager>.Instance.ClearRemoveData();
		//특정 도감만을 위한 보상.
		if( string.IsNullOrEmpty(mDrawItem.reward) == false )
		{
			Singleton<UserInfoManager>.Instance.InsertSNSMessageData(mDrawItem.reward);
		}
		
		//전체 도감의 보상.
		if (Singleton<DrawManager>.Instance.IsSetComplete ((DrawSetType)mDrawSet.setType)) 
		{
			Singleton<UserInfoManager>.Instance.InsertSNSMessageData (mDrawSet.reward);
		}

		Singleton<CloudManager>.Instance.DataSave ();
	}

	public void OnBuyReDraw ()
	{
		// Costs 100 stars. With fewer, the not-enough popup's callback offers the free-charge
		// popup only when ads are in use and the user is not ad-free.
		if (Singleton<UserInfoManager>.Instance.userStar < 100) 
		{
			PopupManager.Instance.NotEnoughStarPopup(true, () => {
				if( !Day7ADLib.Instance.GetAdFree() && Day7ADLib.Instance.isUseDay7Ad() )
				{
					BaseScene.Instance.OnFreePopup();
				}
			});
		} else 
		{
			Singleton<UserInfoManager>.Instance.userStar = -100;

			OnReDraw ();
		}
	}

	public void OnVideoReDraw ()
	{
		Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
	}
	
	public void OnReDraw()
	{
		// Does nothing while the free-charge layer is open in either scene.
		if (WaitScene.Instance.IsActiveLayer(BaseScene.Instance.freeChargeLayer) || BaseScene.Instance.IsActiveLayer(BaseScene.Instance.freeChargeLayer))
			return;
        Singleton<UserInfoManager>.Instance.RemoveSNSMessage ();
        
		Singleton<DrawManager>.Instance.isDrawing = true;
		Singleton<DrawManager>.Instance.ReDraw ();
		EndLayer ();
		
		Singleton<AudioManager>.Instance.PlaySFX ("button");

		Singleton<CloudManager>.Instance.DataSave ();
	}
	
	public void OnPossess()
	{
		mCanMissionCount = true;

		EndLayer();
		WaitScene.Instance.drawLayer.EndLayer ();
		
		Singleton<AudioManager>.Instance.PlaySFX ("button");
		Singleton<AudioManager>.Instance.PlayBGM ("bgm_room");

		// Set types below 5 open the SNS layer on its third tab, and all others open it on its
		// first.
		if (mDrawItem.setType < 5) {
			WaitScene.Instance.snsLayer.tabs[0].Set(false, true);
			WaitScene.Instance.snsLayer.tabs[1].Set(false, true);
			WaitScene.Instance.snsLayer.tabs[2].Set(true, true);

			WaitScene.Instance.AddLayer (WaitScene.Instance.snsLayer);
		} else {
			WaitScene.Instance.snsLayer.tabs[0].Set(true, true);
			WaitScene.Instance.snsLayer.tabs[1].Set(false, true);
			WaitScene.Instance.snsLayer.tabs[2].Set(false, true);
            
            WaitScene.Instance.AddLayer (WaitScene.Instance.snsLayer);
		}
	}
}
