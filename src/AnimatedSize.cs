/*
 * Each LateUpdate truncates the animatable width to an int and writes it to any UISprite or
 * UI2DSprite on this object.
 */
using UnityEngine;

public class AnimatedSize : MonoBehaviour 
{
	[Range(74f, 155f)]
	public float width;
	private UISprite mSprite;
	private UI2DSprite m2DSprite;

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
			mSprite.width = (int)width; 
		}

		if (m2DSprite != null) {m2DSprite.width = (int)width;}
	}
}
