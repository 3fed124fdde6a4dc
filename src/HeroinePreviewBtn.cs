/*
 * Button that runs its onClick delegates on release. Its collider is turned off on each enable and
 * is switched on or off by OnBtnColliderEnabled, which also blocks presses.
 */
using UnityEngine;

public class HeroinePreviewBtn : MonoBehaviour {
	public System.Collections.Generic.List<EventDelegate> onClick = new System.Collections.Generic.List<EventDelegate>();

	bool mIsEnabled = true;

	void OnEnable()
	{
		Singleton<EventManager>.Instance.OnBtnColliderEnabled += OnColliderEnabled;

		GetComponent<BoxCollider2D>().enabled = false;
	}

	void OnDisable()
	{
		Singleton<EventManager>.Instance.OnBtnColliderEnabled -= OnColliderEnabled;
	}

	public void OnPress(bool _isPressed)
	{
		if (!mIsEnabled) 
		{
			return;
		}

		// Press-down does nothing; the delegates run only on release and only while enabled.
		if (_isPressed) 
		{

		} else
		{
			EventDelegate.Execute(onClick);
		}
	}

	private void OnColliderEnabled(bool _enabled)
	{
		mIsEnabled = _enabled;
		GetComponent<BoxCollider2D>().enabled = _enabled;
	}
}
