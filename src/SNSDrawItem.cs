/*
 * Fills one draw-set shop entry from the DrawSet matching its type field. The entry refreshes when
 * enabled and again on every popup callback event while enabled, so purchases made in a popup show
 * up without reopening. Owned items among the listed item numbers hide their marker objects. The
 * buy button appears only after all endings are viewed and while at least one listed item is still
 * unowned. Buying hands the cached set to the shared buy layer.
 */
using UnityEngine;

public class SNSDrawItem : MonoBehaviour
{
	public DrawSetType type;

	public UISprite iconImg;

	public UILabel nameLabel;

	public UILabel description;

	public UILabel rewardContent;

	public UILabel price;

	public GameObject buyBtn;

	private DrawSet mInfo;

	private int count;

	public GameObject[] items = new GameObject[4];

	public int[] itemsNum = new int[4];

	private void OnEnable()
	{
		UpdateInfo();
		Singleton<EventManager>.Instance.OnPopupCallback += UpdateInfo;
	}

	private void OnDisable()
	{
		Singleton<EventManager>.Instance.OnPopupCallback -= UpdateInfo;
	}

	public void UpdateInfo()
	{
		// The set is looked up once and cached, so later refreshes reuse it even if the type field
		// changes afterwards.
		if (object.Equals(mInfo, null))
		{
			mInfo = Singleton<DrawManager>.Instance.GetDrawSet(type);
		}
		int possessCount = 0;
		// items and itemsNum are parallel arrays matched by index, so itemsNum needs at least as
		// many entries as items; possessCount counts the owned ones.
		for (int i = 0; i < items.Length; i++)
		{
			items[i].SetActive(!Singleton<UserInfoManager>.Instance.IsPossessItem(itemsNum[i]));
			if (Singleton<UserInfoManager>.Instance.IsPossessItem(itemsNum[i]))
			{
				possessCount++;
			}
		}
		if (mInfo.imgName.Contains("07_3_item_3"))
		{
			if (BaseScene.LANGUAGE_TYPE == "TW")
			{
				iconImg.spriteName = "07_3_item_3_TW";
			}
			else
			{
				iconImg.spriteName = "07_3_item_3_EN";
			}
		}
		else
		{
			iconImg.spriteName = mInfo.imgName;
		}
		nameLabel.text = mInfo.name;
		if (!object.Equals(description, null))
		{
			description.text = mInfo.description;
		}
		if (!object.Equals(rewardContent, null))
		{
			rewardContent.text = string.Format(Localization.Get("Text_339"), mInfo.rewardContent);
		}
		if (buyBtn != null)
		{
			Debug.Log("_possessCount:" + possessCount);
			Debug.Log("items:" + items.Length);
			if (Singleton<UserInfoManager>.Instance.viewAllEnding)
			{
				// With the default four slots, owning all 4 gives possessCount 4 >= 4 and hides
				// the button, while owning 3 leaves it visible.
				if (possessCount >= items.Length)
				{
					buyBtn.SetActive(false);
				}
				else
				{
					buyBtn.SetActive(true);
				}
			}
			else
			{
				buyBtn.SetActive(false);
			}
		}
		if (!object.Equals(price, null))
		{
			price.text = mInfo.price;
		}
	}

	public void OnBuy()
	{
		WaitScene.Instance.shopBuyLayer.SetDrawItem(mInfo);
		WaitScene.Instance.AddLayer(WaitScene.Instance.shopBuyLayer);
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}
}
