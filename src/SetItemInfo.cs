/*
 * Set-item button that loads its SetItem once by setItemNum and swaps certain Korean set names for
 * localized text. While enabled, it lets EventManager switch its collider on or off and force its
 * UIToggle off.
 */
using UnityEngine;

public class SetItemInfo : MonoBehaviour
{
	//--------------------- Public Variable ---------------------//
	public int setItemNum;
	public SetItem setItem;
	public Collider2D btnCollider;
	//--------------------- Private Variable ---------------------//
	private bool mIsInit = false;

	//--------------------- Unity Control Function ---------------------//
	private void OnEnable () {
		Init();
		Singleton<EventManager>.Instance.OnBtnColliderEnabled += OnColliderEnabled;
		Singleton<EventManager>.Instance.OnToggleDeactive += OnToggleDeactive;
	}

	private void OnDisable() {
		Singleton<EventManager>.Instance.OnBtnColliderEnabled -= OnColliderEnabled;
		Singleton<EventManager>.Instance.OnToggleDeactive -= OnToggleDeactive;
	}
	//--------------------- Private Function ---------------------//
	// * 초기화
	private void Init () {
		// mIsInit limits the lookup and renaming to the first OnEnable; later enables only
		// re-subscribe.
		if (mIsInit) { return; }
		mIsInit = true;
		setItem = Singleton<ItemManager>.Instance.GetItem<SetItem>(setItemNum);
		// Only the first matching name is replaced; names that contain none of these keep their
		// value.
		if (setItem.name.Contains("메이드 세트")) {
			setItem.name = Localization.Get("Text_215");
		} else if (setItem.name.Contains("플라워 세트")) {
			setItem.name = Localization.Get("Text_217");
		} else if (setItem.name.Contains("야상 세트")) {
			setItem.name = Localization.Get("Text_213");
		} else if (setItem.name.Contains("세라복 세트")) {
			setItem.name = Localization.Get("Text_216");
		}
	}

	private void OnColliderEnabled(bool _enabled) {
		btnCollider.enabled = _enabled;
	}

	private void OnToggleDeactive () {
		// The UIToggle is read from the collider's GameObject, so both must sit on the same
		// object.
		btnCollider.GetComponent<UIToggle>().Set(false, true);
	}
}
