/*
 * Shows an illustration or minicut, marks it viewed and saves. IllustLoad looks in the
 * illustration bundle first and falls back to the minicut bundle. It sets isShare to record which
 * bundle supplied the sprite. OnShareSuccess records a successful share, shows a reward alert and
 * saves. OnBack ends the current direction and advances the talk.
 */
using UnityEngine;

public class IllustLayer : MonoBehaviour
{
    //[ 일러스트 ] ------------------------------------------------
    public UI2DSprite   illustImg;

    //[ 일러스트 공유 버튼 ] ---------------------------------------
    public GameObject   shareBtn;

    //[ 전역변수 ] ------------------------------------------------
    private string mIllustName;
    private bool isShare = true;

    void OnEnable() { }
    void OnDisable() { }

    public void Set(string _illustName)
    {
        mIllustName = _illustName;
        // IllustLoad also sets isShare as a side effect, before the share button is updated.
        illustImg.sprite2D = IllustLoad(mIllustName);
        illustImg.MakePixelPerfect();
        Singleton<UserInfoManager>.Instance.ViewIllustOrMinicut(mIllustName);
        ShareBtnUpdate();
        Singleton<CloudManager>.Instance.DataSave();
    }

    // 일러스트 로드
    Sprite IllustLoad(string _imgName)
    {
        Sprite loadSprite = null;
        string url = "https://cdn.example/DuckOfTheDuck_Global/Android/Illust.assetBundle";
        loadSprite = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(_imgName);

        // LoadAsset returns null when the name is not in the bundle, which triggers the minicut
        // fallback.
        if (loadSprite == null)
        {
            url = "https://cdn.example/DuckOfTheDuck_Global/Android/Minicut.assetBundle";
            loadSprite = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(_imgName);
            isShare = false;
        }
        else
        {
            isShare = true;
        }

        return loadSprite;
    }
    #region 일러스트 공유
    public void OnShare()
    {
        // 이미지 가져오기
        Texture2D shareTex = GetShareIllust();

        //공유 텍스트 가져오기
        string shareMent = Singleton<UserInfoManager>.Instance.GetIllustOrMinicutInfo(mIllustName).shareMent;
    }

    // 공유하는 이미지 로드
    Texture2D GetShareIllust()
    {
        string shareName = Singleton<UserInfoManager>.Instance.GetIllustOrMinicutInfo(mIllustName).shareName;

        // Builds a Resources path from the language and share name. Example: "TW" and "s1" give
        // "Twitter/TW/s1".
        string url = string.Format("Twitter/{0}/{1}", BaseScene.LANGUAGE_TYPE, shareName);
        Texture2D loadTexture = Resources.Load<Sprite>(url).texture;

        return loadTexture;
    }

    // 일러스트 / 미니컷 공유 버튼
    void ShareBtnUpdate()
    {
        // The button is hidden for every image, whatever the value of isShare.
        shareBtn.SetActive(false);
    }

    // 공유 성공시 작동하는 call back 함수
    void OnShareSuccess(bool _isSuccess)
    {
        // A failed share gives no reward and changes no data.
        if (!_isSuccess)
        {
            return;
        }

        // 하트 추가 한 후 공유 완료 체크
        Singleton<UserInfoManager>.Instance.userStar = int.Parse(Strings.ILLUST_SHARE_REWARD);
        // Marks this illustration as shared once the reward value has been applied.
        Singleton<UserInfoManager>.Instance.IllustShare(mIllustName);

        ShareBtnUpdate();
        PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_10"), "40"), true, true, 1.5f);
        Singleton<CloudManager>.Instance.DataSave();
    }
    #endregion

    // 일러스트 닫기
    public void OnBack()
    {
        // Ends the current direction before passing the talk, the same order the minicut layers
        // use when skipped.
        Singleton<EventManager>.Instance.OnDirectEnd();
        Singleton<EventManager>.Instance.OnTalkPass();
    }
}
