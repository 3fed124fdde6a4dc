/*
 * Plays a tip animation, then types a localized tip, on enable and on each OnPostChange. mIsPoster
 * lets only one run happen until OnDisable's Init resets the label, typewriter and animation.
 */
using UnityEngine;
using System.Collections;

public class ShowTip : MonoBehaviour {
	public UILabel tipLabel;
	public TypewriterEffect typewriter;
	public string tip;

	private Animation mAnim;
	private bool mIsPoster;

	private void Awake () {
		mAnim = GetComponent<Animation>();
	}

	private void OnEnable () {
		Singleton<EventManager>.Instance.OnPostChange += ScreenChange;
		ScreenChange();
	}

	private void OnDisable() {
		Singleton<EventManager>.Instance.OnPostChange -= ScreenChange;
		StopAllCoroutines();
		Init();
	}

	private void Init () {
		mIsPoster = false;
		typewriter.Finish();
		tipLabel.text = string.Empty;
		mAnim.Stop();
		// Sampling the clip at time 0 puts the object back in its first-frame pose.
		mAnim.clip.SampleAnimation(gameObject, 0.0f);
	}

	private void ScreenChange () {
		StartCoroutine(ChangeProcess());
	}

	private IEnumerator ChangeProcess () {
		if (!mIsPoster) {
			mIsPoster = true;
			// Waits 0.4 seconds, then polls each frame and stops early if Init has cleared
			// mIsPoster.
			yield return new WaitForSeconds(0.4f);
			mAnim.Play();

			while (mAnim.isPlaying) {
				yield return new WaitForEndOfFrame();
				if (!mIsPoster) {
					yield break;
				}
			}
			tipLabel.text = Localization.Get("Text_305");
			typewriter.ResetToBeginning();
		}
	}
}
