/*
 * Offers cloud or guest login on a first run. OnCloud logs out any existing session, logs in and
 * shows the indicator. OnCloudLoin then calls Load on success, and Load's result arrives through
 * one of three handlers subscribed while the layer is enabled. Each path ends by replacing the
 * scene with TitleScene. The success and empty paths save login type 1, so IntroScene takes the
 * Google branch on the next launch.
 */
using UnityEngine;

public class LoginLayer : BCLayer
{
    public GuestLayer guestLayer;
    /// <summary>
    /// Start needs at least two entries: it shows the first and hides the second.
    /// </summary>
    public GameObject[] cloudBtns;
    
    private void OnEnable()
    {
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

    private void Start()
    {
         cloudBtns[0].SetActive(true);
         cloudBtns[1].SetActive(false);
    }

    /// <summary>
    /// 레이어 시작
    /// </summary>
    public override void StartLayer()
    {
		base.StartLayer();
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 레이어 종료
    /// </summary>
    public override void EndLayer()
    {
		base.EndLayer();
        gameObject.SetActive(false);
    }

    public void OnCloud()
    {
        // Logs out first so the login always starts a new session.
        if (Singleton<CloudSaveManager>.Instance.IsLogin()) Singleton<CloudSaveManager>.Instance.Logout();
        CloudSaveManager.ActionLogin += OnCloudLoin;
        Singleton<CloudSaveManager>.Instance.Login();
        parentScene.AddLayer(BaseScene.Instance.indicatorLayer);
    }
    public void OnGuest()
    {
        parentScene.AddLayer(guestLayer);
        EndLayer();
    }
    
    /// <summary>
    /// Yes loads the cloud data before changing scene. No changes scene and then saves local data
    /// with DataSave. The login type is saved right away, before the popup is answered.
    /// </summary>
    private void OnCloudDataLoadSuccess(string _stringData, string _Description, long _LastModifiedTimestamp)
    {
        string _message = string.Format(Localization.Get("Text_55"), _Description);
        BaseScene.Instance.indicatorLayer.LoadingEnd();
        PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.YES_NO, Localization.Get("Text_344"), _message, true, delegate
        {
            Singleton<CloudManager>.Instance.DataLoad(_stringData);
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
        },
        delegate
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
            Singleton<CloudManager>.Instance.DataSave();
        });
        Prefs.Save<int>("loginFlagKey", 1);
    }

    /// <summary>
    /// Logs out, so the failed session is not kept. The saved login type is left as it was.
    /// </summary>
    private void OnCloudDataLoadFail()
    {
        Debug.Log("Load Fail");
        Singleton<CloudSaveManager>.Instance.Logout();
        BaseScene.Instance.indicatorLayer.LoadingEnd();
        string _message = Localization.Get("Text_56");
        PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, Localization.Get("Text_57"), _message, true, delegate
        {
            BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
        });
    }

    /// <summary>
    /// With no cloud data, the local data is saved and the login type is recorded.
    /// </summary>
    private void OnCloudDataEmpty()
    {
        Debug.Log("Empty Data");
        BaseScene.Instance.indicatorLayer.LoadingEnd();
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
        Prefs.Save<int>("loginFlagKey", 1);
        Singleton<CloudManager>.Instance.DataSave();
    }
    
    /// <summary>
    /// Public and removes itself, so each OnCloud call handles exactly one login result. On success
    /// the flow continues in the load handlers.
    /// </summary>
    public void OnCloudLoin(bool _isSuccess)
    {
        CloudSaveManager.ActionLogin -= OnCloudLoin;
        Debug.Log("Login : " + _isSuccess);
        if (_isSuccess) Singleton<CloudSaveManager>.Instance.Load();
        else
        {
            BaseScene.Instance.indicatorLayer.LoadingEnd();
            string _message = Localization.Get("Text_58");
            PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, Localization.Get("Text_60"), _message, true, delegate
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "TitleScene");
            });
        }
    }
}
