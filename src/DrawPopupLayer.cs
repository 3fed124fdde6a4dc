/*
 * Popup layer whose button asks the scene to open the draw layer, then closes itself with a click
 * sound.
 */
using UnityEngine;

public class DrawPopupLayer : BCLayer {

	public override void StartLayer()
	{
		base.StartLayer();
		this.gameObject.SetActive(true);
	}
	
	public override void EndLayer()
	{
		base.EndLayer();
		this.gameObject.SetActive(false);
	}

	public void OnDrawLayer ()
	{
		WaitScene.Instance.OnDrawLayer ();
		EndLayer ();

		Singleton<AudioManager>.Instance.PlaySFX ("button");
	}
}
