/*
 * Shows pivot only while UserInfoManager.AllPackage() is false, checked on enable and again on
 * each OnShopBtnUpdate.
 */
using UnityEngine;

public class PremiumBox : MonoBehaviour {
	public GameObject pivot;

	private void OnEnable () {
		Singleton<EventManager>.Instance.OnShopBtnUpdate += BtnUpdate;
		BtnUpdate();
	}

	private void OnDisable() {
		Singleton<EventManager>.Instance.OnShopBtnUpdate -= BtnUpdate;
	}

	private void BtnUpdate () {
		// 특별 패키지 활성화
		pivot.SetActive(!Singleton<UserInfoManager>.Instance.AllPackage());
	}
}
