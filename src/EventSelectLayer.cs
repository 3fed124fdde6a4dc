/*
 * Runs a point-check story event. Set compares the heroine's current point with a required value,
 * shows one of two buttons, places a character model and must run before OnEventPass, because it
 * is the only place mIsSuccess is assigned. On success the story moves to part "3" and may grant a
 * one-time reward. On failure the lack layer is shown with OnFail as its callback, so passing that
 * layer moves the story to part "2". Each exit clears "eventCheckStoryKey", hides this layer and
 * calls DataSave.
 */
using UnityEngine;

public class EventSelectLayer : MonoBehaviour
{
    //[ 레퍼런스  ] --------------------------------------------------
    public EpisodeScene     episodeScene;

    //[ 컨트롤 UI ] --------------------------------------------------
    [Header("컨트롤 UI")]
    public UILabel          needPointLabel;
    public UILabel          curPointLabel;
    public UILabel          talkLabel;
    public GameObject[]     eventBtns;

    //[ 레이어    ] --------------------------------------------------
    [Header("레이어")]
    public LackAttractiveLayer lackLayer;

    //[ 캐릭터 피봇 ] -----------------------------------------------
    [Header("캐릭터 피봇")]
    public Transform chrPivot;

    //[ 전역 변수 ] --------------------------------------------------
    private bool mIsSuccess;

    #region 초기화관련
    void OnEnable()
    {
        // Invoking an event with no subscribers would throw, so it is only called when something
        // is attached.
        if (Singleton<EventManager>.Instance.OnAttractivePoint != null)
        {
            Singleton<EventManager>.Instance.OnAttractivePoint();
        }
    }

    public void Set(string _needPoint)
    {
        // int.Parse throws on text that is not a number. The label below shows the raw string, not
        // the parsed value.
        int needPoint = int.Parse(_needPoint);
        int curPoint = Singleton<CharacterManager>.Instance.GetProfile(CHARACTERS.HEROINE).point;

        needPointLabel.text = string.Format(Localization.Get("Text_48"), _needPoint);
        curPointLabel.text = string.Format(Localization.Get("Text_49"), curPoint);

        // Example: need 30 with a current point of 25 gives false, so eventBtns[1] is shown and
        // eventBtns[0] is hidden.
        mIsSuccess = (curPoint >= needPoint) ? true : false;

        eventBtns[0].SetActive(mIsSuccess);
        eventBtns[1].SetActive(!mIsSuccess);

        SetCharacter();

        talkLabel.text = string.Format(Localization.Get("Text_50"),Singleton<CharacterManager>.Instance.heroineFullName);
    }

    void SetCharacter()
    {
        GameObject obj = Singleton<CharacterManager>.Instance.CreateCharacter(CHARACTERS.HAYAN);

        obj.GetComponent<Character>().FaceAnimOnOff(false);

        // Layer 5 is Unity's built-in UI layer. It is applied to the whole hierarchy so the model
        // renders with the UI.
        NGUITools.SetChildLayer(obj.transform, 5);
        obj.transform.parent = chrPivot;
        obj.transform.localPosition = Vector3.zero;
        // The model sits at the pivot's origin at 85% of the pivot's scale.
        obj.transform.localScale = Vector3.one * 0.85f;
    }
    #endregion

    #region 공용 버튼 액션 및 결과 처리
    public void OnPointUp()
    {
        // This sets the flag to true, unlike the success, fail and pass paths, which all set it to
        // false.
        Prefs.Save<bool>("eventCheckStoryKey", true);
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "WaitScene");
        Singleton<CloudManager>.Instance.DataSave();
    }

    public void OnEventPass()
    {
        if (mIsSuccess)
        {
            OnSuccess();
        }
        else
        {
            lackLayer.Set(OnFail);
            episodeScene.AddLayer(lackLayer);
        }
    }

    public void OnSuccess()
    {
        episodeScene.OnPartChange("3");
        Prefs.Save<bool>("eventCheckStoryKey", false);
        gameObject.SetActive(false);

        // The key combines the story character's enum value and the current day, for example
        // "2_5". The 20-point bonus is granted at most once per key.
        string key = string.Format("{0}_{1}", (int)Singleton<UserInfoManager>.Instance.storyMan, Singleton<UserInfoManager>.Instance.curStoryDay);
        bool hasPointSelect = Singleton<UserInfoManager>.Instance.HasPointSelect(key);

        if (!hasPointSelect)
        {
            Singleton<CharacterManager>.Instance.AddPoint(Singleton<UserInfoManager>.Instance.storyMan, 20);
            Singleton<UserInfoManager>.Instance.BuyPointSelect(key);

            string addPointName = string.Empty;
            string addPointFirstName = Singleton<CharacterManager>.Instance.GetProfile(Singleton<UserInfoManager>.Instance.storyMan).firstName;
            string addPointLastName = Singleton<CharacterManager>.Instance.GetProfile(Singleton<UserInfoManager>.Instance.storyMan).lastName;

            // Example with first name "A" and last name "B": TW gives "AB", and every other
            // language gives "B A".
            if (BaseScene.LANGUAGE_TYPE == "TW")
            {
				addPointName = string.Format("{0}{1}", addPointFirstName, addPointLastName);
            }
            else
            {
                addPointName = string.Format("{0} {1}", addPointLastName, addPointFirstName);
            }

            PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_51"), addPointName), true, true, 1.5f);

        }

        // The save runs whether or not the bonus was granted.
        Singleton<CloudManager>.Instance.DataSave();
    }

    public void OnFail()
    {
        episodeScene.OnPartChange("2");
        Prefs.Save<bool>("eventCheckStoryKey", false);
        gameObject.SetActive(false);
        Singleton<CloudManager>.Instance.DataSave();
    }
    #endregion
}
