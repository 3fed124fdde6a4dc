/*
 * Package shop layer. StartLayer picks art per language, hides the tip when ads are off, moves the
 * scroll list and restores the saved checkbox. EndLayer saves the checkbox back. BuyPackage starts
 * an in-app purchase for the chosen package type. TestSet applies package contents directly and
 * raises the shop update event.
 */
using UnityEngine;

public class PackageLayer : BCLayer {
	
	public UIToggle todayCheck;
	public UIScrollView scroll;

	public Sprite[] PackageEN;
	public Sprite[] PackageTW;
	public UI2DSprite[] Sprite;
	
	public GameObject Label_tip;

	public override void StartLayer()
	{
		base.StartLayer();
		this.gameObject.SetActive(true);
		
		// Sprite, PackageTW and PackageEN are matched by index, so both art arrays need at least
		// as many entries as Sprite.
		for (int i = 0; i < Sprite.Length; i++) {
			if (BaseScene.LANGUAGE_TYPE == "TW") {
				Sprite[i].sprite2D = PackageTW[i];
			} else {
				Sprite[i].sprite2D = PackageEN[i];
			}
		}
		
		if(!Day7ADLib.Instance.isUseDay7Ad())
		{
			Label_tip.SetActive(false);
		}

		scroll.SetDragAmount (1f, 1f, false);
		SpringPanel.Begin (scroll.gameObject, new Vector3 (2f, 440f, 0f), 6f);
		
		todayCheck.Set (Prefs.Load<bool>("packagePopupKey"), true);
    }
	
	public override void EndLayer()
	{
		base.EndLayer();
		
		// The checkbox is saved on every close, whichever path ends the layer.
		Prefs.Save<bool>("packagePopupKey", todayCheck.value);
		
		this.gameObject.SetActive(false);
    }
	
	public void OnClose()
	{
		EndLayer ();
	}
	
	public void BuyPackage(Package_Type _type)
	{
		switch (_type)
		{
		case Package_Type.Maid:
			Singleton<Day7InappManager>.Instance.InappPurchase("gs_glo_package_13000");
			break;
		case Package_Type.Star:
			Singleton<Day7InappManager>.Instance.InappPurchase("gs_glo_package_5500");
			break;
		case Package_Type.AnswerSheet:
			Singleton<Day7InappManager>.Instance.InappPurchase("gs_glo_package_3300");
			break;
		}
	}

	public void TestSet(int test)
	{
		if (test == 0) 
		{
			// Grants both HAYAN couple items from GetCoupleItemNum, equips that couple look, sets
			// stars and adds heroine points. It then marks the maid package bought, so the buttons
			// listening for shop updates refresh.
			int[] args = Singleton<ItemManager>.Instance.GetCoupleItemNum(CHARACTERS.HAYAN);
			Singleton<UserInfoManager>.Instance.PossessItem(args[0]);
			Singleton<UserInfoManager>.Instance.PossessItem(args[1]);

			Singleton<LookManager>.Instance.StripCoupleLook();
			Singleton<LookManager>.Instance.EquipCoupleLook(CHARACTERS.HAYAN);

			Singleton<UserInfoManager>.Instance.userStar = 33000;

			Singleton<CharacterManager>.Instance.AddPoint(CHARACTERS.HEROINE, 200);
			Prefs.Save<bool>("maidPackageKey", true);
			
			if( Singleton<EventManager>.Instance.OnShopBtnUpdate != null)
				Singleton<EventManager>.Instance.OnShopBtnUpdate();
		} 
		else if( test == 1 )
		{
			Prefs.Save<bool>("starPacakageKey", true);
			
			if( Singleton<EventManager>.Instance.OnShopBtnUpdate != null)
				Singleton<EventManager>.Instance.OnShopBtnUpdate();
		}
	}
}
