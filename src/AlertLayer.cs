/*
 * Shows a timed popup alert. SetAlert fills the labels, picks one of two backing walls and stores
 * the display time; StartLayer then starts HideTimer, which reads mTimer at once, so SetAlert must
 * come first. When the time runs out, or EndLayer is called directly, AlertExitAnim plays the
 * popup clip backwards before it ends the layer.
 */
using UnityEngine;
using System.Collections;

public class AlertLayer : BCLayer {
	
	public GameObject showBackWall;
	public GameObject hideBackWall;
	public UILabel title;
	public UILabel detail;
	
	private	float	mTimer;

	// Use this for initialization
	public override void StartLayer () {
		
		base.StartLayer();
		
		Animation anim = GetComponent<Animation>();
		// Rewinds the clip and restores forward speed, undoing the reversed settings that
		// AlertExitAnim left behind.
		anim["Popup_Anim"].time = 0f;
		anim["Popup_Anim"].speed = 1f;
		
		this.gameObject.SetActive(true);
		StartCoroutine("HideTimer");
		Singleton<AudioManager>.Instance.PlaySFX("alert");
	}
	
	public override void EndLayer ()
	{
		StartCoroutine(AlertExitAnim());
	}
	
	IEnumerator AlertExitAnim()
	{
		Animation _anim = GetComponent<Animation>();
		// Starting at the clip's end with speed -1 plays it in reverse.
		_anim["Popup_Anim"].time = _anim["Popup_Anim"].length;
		_anim["Popup_Anim"].speed = -1f;
		
		_anim.Play();
		
		while (_anim.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		
		base.EndLayer();
		
		// Stops a pending timer when EndLayer was reached some other way.
		StopCoroutine("HideTimer");
		this.gameObject.SetActive(false);
	}
	
	public void SetAlert(string _title, string _detail, bool isDetailOnly, bool isBackWall = true, float _showTime = 3f)
    {
		if(isBackWall)
		{
			showBackWall.SetActive(true);
			hideBackWall.SetActive(false);
		}
		else
		{
			showBackWall.SetActive(false);
			hideBackWall.SetActive(true);
		}
        title.text = _title;
        detail.text = _detail;
		mTimer = _showTime;
		
		if(isDetailOnly)
		{
			// A detail-only alert centres the detail text at size 22; otherwise the text moves
			// down 16.5 units at size 19.
			detail.transform.localPosition = Vector3.zero;
			detail.fontSize = 22;
		}
		else
		{
			detail.transform.localPosition = new Vector3(0f,-16.5f,0f);
			detail.fontSize = 19;
		}
    }
	
	IEnumerator HideTimer()
	{
		yield return new WaitForSeconds(mTimer);
		EndLayer();
	}
}
