/*
 * Fills one character's row of seats to match its favorability share, then shows the percentage.
 * On enable it resets the seat colors and computes the share. When the favorite layer's animation
 * ends, seats are colored one every 0.2 s. Only the row whose character has the largest points
 * raises OnSeatAnimEnd, and every enabled row then plays its percent animation.
 */
using UnityEngine;
using System.Collections;

public class FavoriteSeat : MonoBehaviour {
	public CHARACTERS chr = CHARACTERS.HEROINE;

	private Profile mProfile = null;

	[Header ("좌석")]
	public UISprite[] seats;
	public Color32 seatColor;

	[Header ("호감도 퍼센트")]
	public UILabel favoritePercent;
	public Animation percentAnim;

	int mPercent = 0;

	void OnEnable()
	{
		Init();

		Singleton<EventManager>.Instance.OnFavoriteLayerAnimEnd += SeatDirect;
		Singleton<EventManager>.Instance.OnSeatAnimEnd += PercentAnim;
	}

	void OnDisable()
	{	
		Singleton<EventManager>.Instance.OnFavoriteLayerAnimEnd -= SeatDirect;
		Singleton<EventManager>.Instance.OnSeatAnimEnd -= PercentAnim;

		favoritePercent.GetComponent<AnimatedAlpha>().alpha = 0f;
	}

	void Init()
	{
		if (object.Equals(mProfile, null)) 
		{
			mProfile = Singleton<CharacterManager>.Instance.GetProfile(chr);
		}

		for (int i = 0; i < seats.Length; i++)
		{
			seats[i].color = new Color32(238, 242, 245, 255);
		}

		mPercent = Mathf.FloorToInt(mProfile.point / float.Parse(mProfile.maxPoint) * 100f);
	}

	private void SeatDirect()
	{
		StartCoroutine (SeatDirectProcess ());
	}

	private void PercentAnim()
	{
		favoritePercent.text = string.Format ("{0}%", mPercent);
		percentAnim.Play();
	}

	private IEnumerator SeatDirectProcess()
	{
		// One seat per full 10 percent: 87 % colors 8 seats, so seats needs at least that many
		// entries.
		int length = Mathf.FloorToInt (mPercent * 0.1f);

		for (int i = 0; i < length; i++)
		{
			seats[i].color = seatColor;
			yield return new WaitForSeconds (0.2f);
		}

		if (chr.Equals (Singleton<CharacterManager>.Instance.LargestPointMan ()) && !object.Equals(Singleton<EventManager>.Instance.OnSeatAnimEnd, null)) 
		{
			Singleton<EventManager>.Instance.OnSeatAnimEnd ();
		}
	}
}
