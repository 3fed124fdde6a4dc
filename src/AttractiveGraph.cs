using UnityEngine;

/// <summary>
/// Fills the heroine's affection meter with an eased count-up whenever the attractive-point event
/// fires.
/// </summary>
public class AttractiveGraph : MonoBehaviour {
	public UISprite pointGraph;
	public UILabel pointLabel;

	Profile mProfile = null;

	bool isDirect = false;
	float mPointPercent = 0f;
	int mPointTemp = 0;

	void OnEnable() 
	{
		if (object.Equals (mProfile, null)) 
		{
			mProfile = Singleton<CharacterManager>.Instance.GetProfile(CHARACTERS.HEROINE);
		}

		Singleton<EventManager>.Instance.OnAttractivePoint += AttractivePointUpdate;
	}

	void OnDisable() 
	{
		Singleton<EventManager>.Instance.OnAttractivePoint -= AttractivePointUpdate;
	}

	public void GraphInit()
	{
		isDirect = false;
		mPointPercent = 0f;
		mPointTemp = 0;
		pointGraph.fillAmount = 0f;
		pointLabel.text = "0%";
	}

	public void AttractivePointUpdate()
	{
		// maxPoint is stored as text and parsed on each update. A value that fails to parse
		// throws.
		float point = mProfile.point / float.Parse(mProfile.maxPoint);

		mPointPercent = Mathf.FloorToInt (point * 100f);
		isDirect = true;
	}


    void Update ()
	{
		if (isDirect)
		{
			// Rounding towards the target (up on the way up, down on the way down) makes the value
			// move at least one step each frame, so it reaches the target and the animation stops.
			float next = Mathf.Lerp (mPointTemp, mPointPercent, Time.deltaTime * 0.5f);
			mPointTemp = mPointTemp > mPointPercent ? Mathf.FloorToInt(next) : Mathf.CeilToInt(next);
			
			pointGraph.fillAmount = Mathf.Clamp(mPointTemp* 0.01f, 0f, 1f);
			pointLabel.text = string.Format ("{0}%", mPointTemp);
			
			if (mPointTemp == mPointPercent)
			{
				isDirect = false;
			}
		}
    }
}
