/*
 * Offers the choice between playing as a guest and logging in to a cloud save. OnCloud ends any
 * existing session, attaches OnCloudLoin, calls Login and shows the loading indicator. A
 * successful login calls Load, and one of three static load events then finishes the flow:
 * success, fail or empty. Each of those ends the indicator and eventually replaces the scene with
 * TitleScene. "loginFlagKey" is stored as 2 for a guest, and as 1 after a cloud load succeeds or
 * returns nothing.
 */
using UnityEngine;

public class GuestLayer : BCLayer 
{
    //[ 클라우드 버튼 ] -----------------------------
    public GameObject[] cloudBtns;

    /* 레이어 초기화 및 활성화 관련 코드 */
    #region 레이어 초기화 및 활성화 관련 코드
    private void OnEnable()
    {
        // These are static events, so the handlers are attached only while the layer is enabled
        // and removed in OnDisable. A disabled layer never reacts to a load result.
        CloudSaveManager.ActionGameLoadSuccess += OnCloudDataLoadSuccess;
        CloudSaveManager.ActionGameLoadFail += OnCloudDataLoadFail;
        CloudSaveManager.ActionGameLoadEmpty += OnCloudDataEmpty;
    }

    private void OnDisable()
    {
        CloudSaveManager.ActionGameLoadSuccess -= OnCloudDataLoadSuccess;
        CloudSaveManager.ActionGameLoadFail -= OnCloudDataLoadFail;
        CloudSaveManager.ActionGameLoadEmpty -= OnCloudDataEmpty;
    }

    public override void StartLayer()
    {
        base.StartLayer();

        // Activating the object runs OnEnable, which attaches the load handlers.
        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        base.EndLayer();

        gameObject.SetActive(false);
    }
    #endregion

    void Start()
    {
        cloudBtns[0].SetActive(true);
        cloudBtns[1].SetActive(false);
    }

    #region 클라우드 버튼
    // 클라우드 버튼
    public void OnCloud()
    {
        if (Singleton<CloudSaveManager>.Instance.IsLogin())
        {
            Singleton<CloudSaveManager>.Instance.Logout();
        }

        // OnCloudLoin detaches itself on its first call, so each click pairs one handler with one
        // login result.
        CloudSaveManager.ActionLogin += OnCloudLoin;
        Singleton<CloudSaveManager>.Instance.Login();
        
        // The indicator stays up until one of the result handlers calls LoadingEnd.
        parentScene.AddLayer(BaseScene.Instance.indicatorLayer);
    }
    #endregion

    #region 게스트 버튼
    // 게스트 버튼
    public void OnGuest()
    {
        Prefs.Save<int>("loginFlagKey", 2);
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
    }
    #endregion

    #region 클라우드 데이터
    // 클라우드 데이터 로드 성공
    private void OnCloudDataLoadSuccess(string _stringData, string _Description, long _LastModifiedTimestamp)
    {
        // Get data success!

        //Last sync time. The total seconds elapsed since 00:00 January 1, 1970.

        Debug.Log("string lenth : " + _stringData.Length);
        Debug.Log("Load Data : " + _stringData + " ########################");
        Debug.Log("Load Success");

        string msg = string.Format(Localization.Get("Text_55"), _Description);

        BaseScene.Instance.indicatorLayer.LoadingEnd();
        // YES replaces local data with the cloud string and then goes to the title. NO goes to the
        // title and calls DataSave with the current data instead.
        PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_344"), msg,
            true,
            delegate()
            {
                Singleton<CloudManager>.Instance.DataLoad(_stringData);
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
            },
            delegate()
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
                Singleton<CloudManager>.Instance.DataSave();
            });

        // The flag is stored as soon as the popup opens, before the player answers.
        Prefs.Save<int>("loginFlagKey", 1);
    }

    // 클라우드 데이터 로드 실패
    private void OnCloudDataLoadFail()
    {
        Debug.Log("Load Fail");
        // The failed session is logged out so the next OnCloud starts from a fresh login.
        Singleton<CloudSaveManager>.Instance.Logout();

        BaseScene.Instance.indicatorLayer.LoadingEnd();
        string msg = Localization.Get("Text_56");
        PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, Localization.Get("Text_57"), msg,
            true, delegate() { BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene"); });
    }

    // 클라우드 데이터 없음
    private void OnCloudDataEmpty()
    {
        Debug.Log("Empty Data");
        BaseScene.Instance.indicatorLayer.LoadingEnd();
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
        Prefs.Save<int>("loginFlagKey", 1);
        // There is no cloud data, so the current data is saved through CloudManager.
        Singleton<CloudManager>.Instance.DataSave();
    }
    #endregion

    #region 클라우드 로그인
    // 클라우드 로그인 성공 여부
    public void OnCloudLoin(bool _isSuccess)
    {
        // The handler detaches before anything else, so a later login result does not reach this
        // layer twice.
        CloudSaveManager.ActionLogin -= OnCloudLoin;
        Debug.Log("Login : " + _isSuccess);
        if (_isSuccess)
        {
            Singleton<CloudSaveManager>.Instance.Load();
        }
        else
        {
            BaseScene.Instance.indicatorLayer.LoadingEnd();
            string msg = Localization.Get("Text_58");
            PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, Localization.Get("Text_60"), msg,
                true, delegate() {
                    // UI, Scene 변경
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
                });
        }
    }
    #endregion
}
