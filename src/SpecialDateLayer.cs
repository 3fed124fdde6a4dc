/*
 * Shows a special-date prompt for one character. Set stores the character and picks its photo.
 * Pass asks for confirmation and then moves the story to part "2". Present opens the date-buy
 * layer for the stored character. While enabled, the OnShopBtnUpdate event runs OnPresentPass,
 * which clears the event flag and sends "IsCoupleLook" with the character to the episode scene.
 */
using UnityEngine;

public class SpecialDateLayer : MonoBehaviour
{
    //[ 레퍼런스  ] ------------------------------------
    public EpisodeScene     episodeScene;

    //[ 필요 UI   ] ------------------------------------
    [Header("필요 UI")]
    public UISprite         photo;

    //[ 선물 레이어 ] ----------------------------------
    [Header("아이템 구입 레이어")]
    public DateBuyLayer     dateBuyLayer;

    //[ 전역 변수 ] ------------------------------------
    private CHARACTERS      mChr;

    #region 초기화 및 UI 컨트롤
    void OnEnable()
    {
        // OnPresentPass is attached only while this layer is enabled, so a shop update with the
        // layer hidden does not end the event.
        Singleton<EventManager>.Instance.OnShopBtnUpdate += OnPresentPass;
    }

    void OnDisable()
    {
        Singleton<EventManager>.Instance.OnShopBtnUpdate -= OnPresentPass;
    }

    public void Set(int _chrNum)
    {
        // The integer is cast to the enum without a range check. A value outside the switch gives
        // an empty photo name.
        mChr = (CHARACTERS)_chrNum;
        photo.spriteName = GetCharacterPhotoName(_chrNum);
    }
    #endregion

    #region 버튼 액션 및 레이어 전환
    public void OnPassPopup()
    {
        string msg = Localization.Get("Text_53");
        // OnPass runs only from the popup's YES callback.
        PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, string.Empty, msg, true, OnPass);
    }

    public void OnPresent()
    {
        dateBuyLayer.Set(mChr);

        episodeScene.AddLayer(dateBuyLayer);
    }

    public void OnPass()
    {
        // Same ending as the fail path of the point-check event: part "2", flag cleared, layer
        // hidden, data saved.
        episodeScene.OnPartChange("2");
        Prefs.Save<bool>("eventCheckStoryKey", false);
        gameObject.SetActive(false);
        Singleton<CloudManager>.Instance.DataSave();
    }

    public void OnPresentPass()
    {
        Prefs.Save<bool>("eventCheckStoryKey", false);
        // SendMessage calls a method named "IsCoupleLook" on the episode scene's components by
        // name. Renaming that method would stop the call without a compile error.
        episodeScene.SendMessage("IsCoupleLook", mChr);
        gameObject.SetActive(false);
    }
    #endregion

    #region UI 세팅
    private string GetCharacterPhotoName(int _chrNum)
    {
        CHARACTERS chr = (CHARACTERS)_chrNum;

        string photoName = string.Empty;

        switch (chr)
        {
            case CHARACTERS.HEROINE:
                // 지표면 사용하지 않음
                photoName = "07_sns_c_0";
                break;
            case CHARACTERS.WOOBIN:
                photoName = "07_sns_c_1";
                break;
            case CHARACTERS.HAEJIN:
                photoName = "07_sns_c_2";
                break;
            case CHARACTERS.DOWON:
                photoName = "07_sns_c_3";
                break;
            case CHARACTERS.TAEHEE:
                photoName = "07_sns_c_4";
                break;
            case CHARACTERS.PARANG:
                photoName = "07_sns_c_5";
                break;
        }

        // An empty string is returned for any value not listed.
        return photoName;
    }
    #endregion
}
