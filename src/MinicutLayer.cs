/*
 * Shows a minicut image with an entrance animation. Set also marks the image as viewed and saves.
 * StartLayer attaches EndLayer to OnMinicutExit and starts ShowMinicut by name. The skip collider
 * and the mIsSkip flag are on while the animation plays and for one second afterwards. OnDirectEnd
 * is then raised. A skip inside that window stops the coroutine, resets the pose and raises
 * OnDirectEnd and OnTalkPass. EndLayer detaches from OnMinicutExit.
 */
using UnityEngine;
using System.Collections;

public class MinicutLayer : BCLayer 
{
    //[ 애니메이션 ] ------------------------------------------------------
    public Animation anim;

    //[ 이미지 ] ----------------------------------------------------------
    public UI2DSprite   minicut;

    //[ 교체된 직후에는 SKIP이 먹히지 않게 작동 ] ---------------------------
    public BoxCollider2D skipCol;
    private bool mIsSkip;

    #region 레이어 초기화 및 활성화 관련
    public override void StartLayer()
    {
        base.StartLayer();

        gameObject.SetActive(true);

        Singleton<EventManager>.Instance.OnMinicutExit += EndLayer;
        // The coroutine is started by name so that OnSkip can stop it with the same string.
        StartCoroutine("ShowMinicut");
    }

    public override void EndLayer()
    {
        base.EndLayer();

        gameObject.SetActive(false);

        Singleton<EventManager>.Instance.OnMinicutExit -= EndLayer;
    }
    #endregion

    public void Set(string _imgName)
    {
        string url = "https://cdn.example/DuckOfTheDuck_Global/Android/Minicut.assetBundle";
        minicut.sprite2D = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(_imgName);
        // The image is recorded as viewed when it is set, not when the animation finishes.
        Singleton<UserInfoManager>.Instance.ViewIllustOrMinicut(_imgName);
        Singleton<CloudManager>.Instance.DataSave();
    }

    // 스킵처리
    public void OnSkip()
    {
        // Taps outside the skip window do nothing.
        if (!mIsSkip)
        {
            return;
        }
        mIsSkip = false;
        skipCol.enabled = false;
        StopCoroutine("ShowMinicut");

        // 애니메이션 샘플 프레임
        anim["Minicut_Show"].clip.SampleAnimation(anim.gameObject, 0);

        Singleton<EventManager>.Instance.OnDirectEnd();
        Singleton<EventManager>.Instance.OnTalkPass();
    }

    #region 코루틴
    IEnumerator ShowMinicut()
    {
        // 처음 등장하는 컷 보여줌
        anim.Play("Minicut_Show");
        mIsSkip = true;
        skipCol.enabled = true;
        while (anim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        // The window stays open for one second after the animation stops.
        yield return new WaitForSeconds(1f);
        mIsSkip = false;
        skipCol.enabled = false;
        Singleton<EventManager>.Instance.OnDirectEnd();
    }
    #endregion
}
