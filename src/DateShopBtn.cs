/*
 * Shows one price button and one buy button for an item's state. An equipped item, checked first,
 * shows priceBtns[2]. An owned item shows priceBtns[1], and any other item shows priceBtns[0].
 * buyBtns[1] shows for owned or equipped items and buyBtns[0] otherwise.
 */
using UnityEngine;

public class DateShopBtn : MonoBehaviour
{
	private EquipItem mItem;

	[Header("가격표")]
	public GameObject[] priceBtns = new GameObject[3];

	[Header("구매")]
	public GameObject[] buyBtns = new GameObject[2];

	public void BtnUpdate()
	{
		int _buttons = 0;
		int _buy_buttons = 0;
		LookManager _lookMagr = Singleton<LookManager>.Instance;
		if(_lookMagr.IsEquipItem(mItem.num))
		{
			_buttons = 2;
			_buy_buttons = 1;
		}
		else if(Singleton<UserInfoManager>.Instance.IsPossessItem(mItem.num))
		{
			_buttons = 1;
			_buy_buttons = 1;
		}

		for(int ix = 0; ix < priceBtns.Length; ++ix)
		{
			if(ix.Equals(_buttons))
			{
				priceBtns[ix].SetActive(true);
			}
			else
			{
				priceBtns[ix].SetActive(false);
			}
		}

		for(int ix = 0; ix < buyBtns.Length; ++ix)
		{
			if(ix.Equals(_buy_buttons))
			{
				buyBtns[ix].SetActive(true);
			}
			else
			{
				buyBtns[ix].SetActive(false);
			}
		}
	}
}
