/*
 * Toggles a package's two buttons from its saved purchase state: btn[0] while not owned, btn[1]
 * once owned. It refreshes on enable and on shop updates. The answer sheet counts as owned when
 * its saved hint time string is non-empty.
 */
using UnityEngine;

public class PackageInfo : MonoBehaviour {
	public Package_Type type;
	public GameObject[] btn;

	void OnEnable()
	{
		Singleton<EventManager>.Instance.OnShopBtnUpdate += BtnUpdate;
		BtnUpdate ();
	}

	void OnDisable()
	{
		Singleton<EventManager>.Instance.OnShopBtnUpdate -= BtnUpdate;
	}

	private void BtnUpdate()
	{
		switch (type) 
		{
		case Package_Type.Maid:
			bool isMaid = Prefs.Load<bool>("maidPackageKey");
			btn[0].SetActive(!isMaid);
			btn[1].SetActive(isMaid);
			break;
		case Package_Type.Star:
			bool isStar = Prefs.Load<bool>("starPacakageKey");
			btn[0].SetActive(!isStar);
			btn[1].SetActive(isStar);
			break;
		case Package_Type.AnswerSheet:
			string answerSheetTime = Prefs.Load<string>("hintKey");
			bool answer = !string.IsNullOrEmpty(answerSheetTime);
			btn[0].SetActive(!answer);
			btn[1].SetActive(answer);
			break;
		}
	}
}
