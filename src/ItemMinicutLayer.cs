/*
 * Shows an item image with an entrance animation and a short skip window. StartLayer attaches
 * EndLayer to OnMinicutExit and starts ShowMinicut by name. While the animation plays, and for one
 * second after it ends, taps are accepted. The window then closes and OnDirectEnd is raised.
 * OnSkip inside that window stops the coroutine, resets the animation and raises OnDirectEnd and
 * then OnTalkPass.
 */
using UnityEngine;
using System.Collections;

public class ItemMinicutLayer : BCLayer
{
    //[ 애니메이션 ] ------------------------------------------------------
    public Animation anim;

    //[ 이미지 ] ----------------------------------------------------------
    public UI2DSprite   itemMinicut;

    //[ 교체된 직후에는 SKIP이 먹히지 않게 작동 ] ---------------------------
    public BoxCollider2D skipCol;
    private bool mIsSkip;

    #region 레이어 초기화 및 활성화 관련
    public override void StartLayer()
    {
        base.StartLayer();

        gameObject.SetActive(true);

        Singleton<EventManager>.Instance.OnMinicutExit += EndLayer;
        // The coroutine is started by name so that StopCoroutine("ShowMinicut") in OnSkip can stop
        // it.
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
        string url = "https://cdn.example/DuckOfTheDuck_Global/Android/Item.assetBundle";
        itemMinicut.sprite2D = Singleton<AssetBundleManager>.Instance.getAssetBundle(url).LoadAsset<Sprite>(_imgName);
        itemMinicut.MakePixelPerfect();
    }

    // 스킵처리
    public void OnSkip()
    {
        // Taps outside the skip window are ignored, so a skip cannot fire twice or after the
        // coroutine has finished.
        if (!mIsSkip)
        {
            return;
        }
        mIsSkip = false;
        skipCol.enabled = false;
        StopCoroutine("ShowMinicut");

        // 애니메이션 샘플 프레임
        anim["ItemMinicut_Show"].clip.SampleAnimation(anim.gameObject, 0);

        Singleton<EventManager>.Instance.OnDirectEnd();
        Singleton<EventManager>.Instance.OnTalkPass();
    }

    #region 코루틴
    IEnumerator ShowMinicut()
    {
        // 처음 등장하는 컷 보여줌
        anim.Play("ItemMinicut_Show");
        mIsSkip = true;
        skipCol.enabled = true;
        while (anim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        // The skip window stays open for one more second after the animation stops.
        yield return new WaitForSeconds(1f);
        mIsSkip = false;
        skipCol.enabled = false;
        Singleton<EventManager>.Instance.OnDirectEnd();
    }
    #endregion
}
