/*
 * Runs a draw: the chosen CD plays its opening animation while DrawManager picks an item, then the
 * result layer is filled, faded in over and shown. mIsDrawing blocks a second draw until the
 * process finishes or fails. If no item comes back, the clip is rewound and a popup ends this
 * layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DrawLayer : BCLayer {

	public Animation anim;
	public GameObject right;

	public DrawResultLayer drawResultLayer;

	private bool mIsDrawing = false;

	public override void StartLayer()
	{
		base.StartLayer();
		this.gameObject.SetActive(true);
		Singleton<AudioManager>.Instance.PlayBGM ("bgm_gacha");
	}
	
	public override void EndLayer()
	{
		base.EndLayer();
		this.gameObject.SetActive(false);
	}
	
	public void OnDrawCD(CD_TYPE _type)
	{
		if (mIsDrawing) {
			return;
		}
		mIsDrawing = true;

		string animName = string.Empty;
		switch (_type)
		{
		case CD_TYPE.CD_1:
			animName = "CD1_Open_Anim";
			break;
		case CD_TYPE.CD_2:
			animName = "CD2_Open_Anim";
			break;
		case CD_TYPE.CD_3:
			animName = "CD3_Open_Anim";
			break;
		case CD_TYPE.CD_4:
			animName = "CD4_Open_Anim";
			break;
		}
		StartCoroutine (DrawProcess(animName));

		Singleton<AudioManager>.Instance.PlaySFX ("button");
	}
	
	IEnumerator DrawProcess(string _animName)
	{
		anim.Play (_animName);

		DrawItem item = Singleton<DrawManager>.Instance.Draw ();

		// A null item ends the draw at once: the clip is stopped and sampled at 0 to reset the CD
		// pose before the popup, whose callback ends this layer.
		if( object.Equals(item, null))
		{
			mIsDrawing = false;
			anim.Stop(_animName);
			
			anim[_animName].clip.SampleAnimation(anim.gameObject, 0f);

			PopupManager.Instance.CallPopup (PopupManager.POPUP_TYPE.OK, Localization.Get("Text_344"), Localization.Get("Text_101"), true, EndLayer);

			yield break;
		}
		
		drawResultLayer.SetDrawInfo (item);
		
		//Wait Process
		while (anim.IsPlaying (_animName))
		{
			yield return new WaitForEndOfFrame();
		}
		
		// Waits out the fade of right plus 0.1 s, so the result layer is added only after right is
		// fully shown.
		yield return StartCoroutine (FadeIn (right, 1f));
		
		WaitScene.Instance.AddLayer (drawResultLayer);
		
		anim[_animName].clip.SampleAnimation(anim.gameObject, 0f);

		yield return new WaitForEndOfFrame ();
		
		StartCoroutine (FadeOut (right, 1f));

		mIsDrawing = false;
	}

	IEnumerator FadeIn(GameObject _obj, float _duration)
	{
		TweenAlpha.Begin (_obj, _duration, 1f).from = 0f;
		yield return new WaitForEndOfFrame();
		if( _obj.activeSelf == false )
		{
			_obj.SetActive(true);
		}
		
		yield return new WaitForSeconds (_duration + 0.1f);
	}
	
	IEnumerator FadeOut(GameObject _obj, float _duration)
	{
		TweenAlpha.Begin (_obj, _duration, 0f).from = 1f;
		yield return new WaitForSeconds (_duration + 0.1f);
		
		_obj.SetActive(false);
	}
}
