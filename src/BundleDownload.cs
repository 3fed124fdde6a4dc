/*
 * Checks the saved bundle version list against the cache, fetches a fresh list, then downloads
 * each listed bundle in turn and moves on to the next scene. Start reads the stored list from
 * Prefs, marks a mismatch if any entry is not cached at its version, and starts the remote check,
 * whose callback saves the new list and sets mIsCheckSuccess. BundleDownloadCoroutine waits on
 * that flag, requests the bundles one by one and waits on mIsDone, which OnDownloadComplete sets
 * from the AssetBundleManager event. Once every bundle is done, music clips are registered and the
 * next scene depends on whether a mismatch was found.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;

/// <summary>
/// One version list entry: the bundle file name without extension and the version that its cache
/// check and download request use.
/// </summary>
[Serializable]
public class BundleVersion
{
    public string name;
    public int version;
}

public class BundleDownload : Singleton<BundleDownload>
{
    private const string AssetBundlePathAOS = "https://cdn.example/DuckOfTheDuck_Global/Android/";

    /// <summary>
    /// Set only when a non-null version reply arrives; the download coroutine polls it.
    /// </summary>
    private bool mIsCheckSuccess;
    /// <summary>
    /// Set by OnDownloadComplete on success and cleared after each bundle, so each bundle waits on
    /// its own completion.
    /// </summary>
    private bool mIsDone;
    /// <summary>
    /// Gets the current index and the last index; with 4 bundles the calls are (0,3), (1,3), (2,3),
    /// (3,3), each made when that bundle is requested.
    /// </summary>
    public Action<int, int> OnDownProcessState;
    /// <summary>
    /// Starts true and is only ever set to false, once any listed bundle at its version is not
    /// cached.
    /// </summary>
    public bool equalsBundleVersion = true;
    public bool isBundleDownSuccess { get; set; }

    /// <summary>
    /// 번들 다운로드 시작을 확인한다.
    /// </summary>
    void Start()
    {
        // A null list means no stored versions, which counts as a mismatch.
        List<BundleVersion> m_versionData = Prefs.Load<List<BundleVersion>>("bundleVersionKey");

        if (object.Equals(m_versionData, null))
            equalsBundleVersion = false;
        else
        {
            for (int i = 0; i < m_versionData.Count; i++)
            {
                // Built as base path + name + ".assetBundle", the same form used for the request
                // and the music lookup.
                string _path = AssetBundlePathAOS + m_versionData[i].name + ".assetBundle";
                if (!Singleton<AssetBundleManager>.Instance.isCashedFile(_path, m_versionData[i].version))
                {
                    equalsBundleVersion = false;
                    break;
                }
            }
        }

        VersionCheck();
    }

    void OnEnable()
    {
        // Subscribed while enabled and removed in OnDisable, so a disabled object gets no
        // completion calls.
        Singleton<AssetBundleManager>.Instance.downloadComplete += OnDownloadComplete;
    }
    void OnDisable()
    {
        Singleton<AssetBundleManager>.Instance.downloadComplete -= OnDownloadComplete;
    }

    public void VersionCheck()
    {
        StartCoroutine(XmlParser.ReadFromUrl<BundleVersion>(Strings.GetVersionDataPath(), VersioncCheckComplete, false, false));
    }

    /// <summary>
    /// 버전 정보를 확인 한다.
    /// </summary>
    /// <param name="_data"></param>
    void VersioncCheckComplete(List<BundleVersion> _data)
    {
        // A null reply leaves mIsCheckSuccess false, so a waiting download coroutine times out
        // after 3 seconds.
        if (object.Equals(_data, null))
            return;

        for (int i = 0; i < _data.Count; i++)
        {
            string _path = AssetBundlePathAOS + _data[i].name + ".assetBundle";
            if (!Singleton<AssetBundleManager>.Instance.isCashedFile(_path, _data[i].version))
            {
                equalsBundleVersion = false;
                break;
            }
        }
        // Saved even after a mismatch, so the next load of this key returns the remote list.
        Prefs.Save("bundleVersionKey", _data);
        mIsCheckSuccess = true;
    }

    /// <summary>
    /// 번들 다운로드를 시작한다.
    /// </summary>
    public void BundleDownloadStart(bool _versieonCheck = true)
    {
        StartCoroutine(BundleDownloadCoroutine(_versieonCheck));
    }

    IEnumerator BundleDownloadCoroutine(bool _versieonCheck)
    {
        float _time = 0.0f;
        bool _isCheck = false;
        var m_versionData = Prefs.Load<List<BundleVersion>>("bundleVersionKey");
        if (_versieonCheck)
        {
            // The check is rerun only when no reply has arrived yet or no list is stored.
            if (!mIsCheckSuccess || object.Equals(m_versionData, null))
            {
                _isCheck = true;
                VersionCheck();
                while (!mIsCheckSuccess)
                {
                    _time += Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                    // After 3 seconds without a version reply, the player is alerted and the
                    // coroutine stops when no stored version list exists; with a stored list the
                    // download goes on with it.
                    if (_time > 3.0f)
                    {
                        Debug.LogError("Version check error");
                        if (object.Equals(m_versionData, null))
                        {
                            PopupManager.Instance.CallAlert(Localization.Get("Text_20"), Localization.Get("Text_21"), false, true, 1.5f, false);
                            yield break;
                        }
                        break;
                    }
                }
            }
        }

        // Reloaded only when this coroutine started the check, since the callback overwrote the
        // stored key.
        if (_isCheck)
            m_versionData = Prefs.Load<List<BundleVersion>>("bundleVersionKey");

        for (int i = 0; i < m_versionData.Count; i++)
        {
            string _path = AssetBundlePathAOS + m_versionData[i].name + ".assetBundle";
            Singleton<AssetBundleManager>.Instance.assetBundleRequest(_path, m_versionData[i].version);
            if (OnDownProcessState != null)
                OnDownProcessState(i, m_versionData.Count - 1);

            // Waits for OnDownloadComplete to report success; a failed download alerts the player
            // and stops the download, as a failed version check does.
            while(!mIsDone)
                yield return new WaitForEndOfFrame();

            // Cleared before the next request so the loop waits again.
            mIsDone = false;
        }

        // 사운드 복원
        AddCategoryFromBgmBundle();
        isBundleDownSuccess = true;
        
        // On a mismatch the route depends on prologue state and replaceAfterScene; with all
        // bundles cached, PermissionScene or IntroScene is pushed.
        if (equalsBundleVersion == false)
        {
            if (Singleton<UserInfoManager>.Instance.isFinishPrologue == true) // 프롤로그 완료
            {
                if (string.IsNullOrEmpty(BaseScene.Instance.replaceAfterScene))
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "TitleScene");
                else
                    BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, BaseScene.Instance.replaceAfterScene);
            }
            else if (Singleton<UserInfoManager>.Instance.firstFinishPrologue == false || BaseScene.Instance.replaceAfterScene.Equals("WaitScene"))
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, "PrologueScene");
            }
            else if (string.IsNullOrEmpty(BaseScene.Instance.replaceAfterScene))
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_POPFORNAME, "TitleScene");
            else
            {
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_REPLACE, BaseScene.Instance.replaceAfterScene);
            }
        }
        else
        {
            // A missing "Permission" key reads as 0, so PermissionScene comes first.
            if (PlayerPrefs.GetInt("Permission", 0) == 0)
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "PermissionScene");
            else
                BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "IntroScene");
        }
    }

    public void AddCategoryFromBgmBundle()
    {
        string _path = AssetBundlePathAOS + "Bgm.assetBundle";
        AssetBundle _myAssetBundle = Singleton<AssetBundleManager>.Instance.getAssetBundle(_path);

        string[] _assetNames = _myAssetBundle.GetAllAssetNames();

        for (int i = 0; i < _assetNames.Length; i++)
        {
            // The asset named "Bgm" is skipped; every other asset is loaded as an AudioClip into
            // the Bgm category.
            if (_assetNames[i].Equals("Bgm"))
                continue;

            Singleton<AudioManager>.Instance.AddAudioClip(AudioController.GetCategory("Bgm"), _myAssetBundle.LoadAsset<AudioClip>(_assetNames[i]));
        }
    }

    void OnDownloadComplete(bool _isSuccess)
    {
        if (_isSuccess == true)
            mIsDone = true;
        else
        {
            // Stops the download coroutine and any running version check on this object.
            StopAllCoroutines();
            PopupManager.Instance.CallAlert(Localization.Get("Text_20"), Localization.Get("Text_21"), false, true, 1.5f, false);
        }
    }
}
