/*
 * Shows the favorability layer with its icon placed per language. Once its opening animation
 * stops, it raises OnFavoriteLayerAnimEnd, which FavoriteSeat listens for to start filling seats.
 */
using UnityEngine;
using System.Collections;

public class FavoriteLayer : BCLayer {
	public Transform Icon;
	
	private Animation mAnim;
	
	void OnEnable()
	{
		if (object.Equals (mAnim, null))
		{
			mAnim = GetComponent<Animation>();
		}
	}
	
	public override void StartLayer()
	{
		base.StartLayer();
		
		if (BaseScene.LANGUAGE_TYPE == "TW") {
			Icon.localPosition = new Vector3 (-101f, -38.6f, 0f);
		} else {
			Icon.localPosition = new Vector3 (-160f, -43f, 0f);
		}
		
		this.gameObject.SetActive( true );

		StartCoroutine (AnimEndEvent ());
	}
	
	/// <summary>
	/// Polls each frame until the Animation stops; the null check keeps the event from being
	/// invoked when nothing listens.
	/// </summary>
	IEnumerator AnimEndEvent()
	{
		while (mAnim.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}

		if (!object.Equals (Singleton<EventManager>.Instance.OnFavoriteLayerAnimEnd, null))
		{
			Singleton<EventManager>.Instance.OnFavoriteLayerAnimEnd();
		}
	}
	
	public override void EndLayer()
	{
		base.EndLayer();
		this.gameObject.SetActive( false );
    }

    public void OnClose ()
	{
		EndLayer ();

		Singleton<AudioManager>.Instance.PlaySFX ("button");
	}
}
