/*
 * Copies an animatable fillAmount, every LateUpdate, onto whichever of UISprite or UI2DSprite sits
 * on the same object.
 */
using UnityEngine;

public class AnimatedFill : MonoBehaviour 
{
	private UISprite mSprite;
	private UI2DSprite m2DSprite;
    [Range(0f,1.0f)]
    public float fillAmount = 1f;

	void OnEnable ()
	{
		mSprite = GetComponent<UISprite>();
		m2DSprite = GetComponent<UI2DSprite>();
		LateUpdate();
	}

	void LateUpdate ()
	{
		if (mSprite != null) 
		{
			mSprite.fillAmount = fillAmount;
		}
		if (m2DSprite != null) {m2DSprite.fillAmount = fillAmount;}
	}
}
