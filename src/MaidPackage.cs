/*
 * Shows the maid package state. Once it is bought, the buy button and its collider are off, and
 * btns[1] shows if the couple look is HAYAN, otherwise btns[0]. Before purchase only the buy
 * button shows. It refreshes on enable and on each shop update event.
 */
using UnityEngine;

public class MaidPackage : MonoBehaviour {

	public GameObject[] btns;
	public Transform nametag;

	public BoxCollider2D buybtnCol;

	void OnEnable()
	{
		Singleton<EventManager>.Instance.OnShopBtnUpdate += OnBtnUpdate;
		OnBtnUpdate();
	}

	void OnDisable()
	{
		Singleton<EventManager>.Instance.OnShopBtnUpdate -= OnBtnUpdate;
	}

	void OnBtnUpdate()
	{
		bool isMaid = Prefs.Load<bool>("maidPackageKey");

		if (isMaid)
		{
			if(!Singleton<UserInfoManager>.Instance.coupleLook.Equals(CHARACTERS.HAYAN))
			{
				btns[0].SetActive(true);
				btns[1].SetActive(false);
			}
			else
			{
				btns[0].SetActive(false);
				btns[1].SetActive(true);
			}
			buybtnCol.enabled = false;
			btns[2].SetActive(false);
		}
		else
		{
			btns[0].SetActive(false);
			btns[1].SetActive(false);
			btns[2].SetActive(true);

			buybtnCol.enabled = true;
		}
	}
}
