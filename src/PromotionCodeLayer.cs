/*
 * Coupon code entry layer. It shows the user's coupon ID and current star count, and keeps the
 * star label in step with the star event while enabled. When the device is online and an ID
 * exists, it submits the typed code to CouponManager.
 */
using UnityEngine;
using SA.Common.Pattern;

public class PromotionCodeLayer : BCLayer
{
    public UILabel starLabel;
    public UIInput codeInput;
    public UILabel Lebel_ID;

    public override void StartLayer()
    {
        base.StartLayer();

        gameObject.SetActive(true);

        // The ID label is set only for a non-empty ID; an empty ID leaves whatever text the label
        // already had.
        if (!object.Equals(0, Singleton<CouponID>.Instance.UserID.Length))
        {
            Lebel_ID.text = string.Format("ID: {0}", Singleton<CouponID>.Instance.UserID);
        }
    }

    public override void EndLayer()
    {
        base.EndLayer();
        gameObject.SetActive(false);
        codeInput.value = string.Empty;
    }

    private void OnEnable()
    {
        Singleton<EventManager>.Instance.OnStarPoint += UpdateCurrentStar;
        UpdateCurrentStar();
    }

    private void OnDisable()
    {
        Singleton<EventManager>.Instance.OnStarPoint -= UpdateCurrentStar;
    }

    void UpdateCurrentStar()
    {
        starLabel.text = Singleton<UserInfoManager>.Instance.userStar.ToString();
    }

    /// <summary>
    /// With no network, or with a null or empty ID, only an alert is shown. Otherwise the code is
    /// submitted and the indicator layer is added on top.
    /// </summary>
    public void OnCodeCompare()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (string.IsNullOrEmpty(Singleton<CouponID>.Instance.UserID))
            {
                PopupManager.Instance.CallAlert(Localization.Get("Text_90"), Localization.Get("Text_88"), false);
            }
            else
            {
                SA.Common.Pattern.Singleton<CouponManager>.Instance.CouponCheck(codeInput.value);
                parentScene.AddLayer(BaseScene.Instance.indicatorLayer);
            }
        }
        else
        {
            PopupManager.Instance.CallAlert(Localization.Get("Text_90"), Localization.Get("Text_89"), false);
        }
    }

    public void OnClose()
    {
        EndLayer();
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }
}
