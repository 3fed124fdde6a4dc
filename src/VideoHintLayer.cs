/*
 * Rewarded-video hint dialog for the current story character. StartLayer shows the viewed count
 * out of 5. OnVideoView closes early with a notice when the answer for this character and day is
 * already owned; otherwise it shows an ad. When the ad-finished event arrives while the layer is
 * enabled, OnVideoReward increments the count, grants the answer, closes, raises OnPopupCallback
 * and saves.
 */
using UnityEngine;

public class VideoHintLayer : BCLayer
{
    public UILabel      videoCount;

    private void OnEnable()
    {
        // The reward handler is attached only while the layer is enabled. An ad that finishes
        // after the layer closes grants nothing here.
        Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished += OnVideoReward;
    }

    private void OnDisable()
    {
        Singleton<Day7VideoAdManager>.Instance.Day7VideoAdFinished -= OnVideoReward;
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);

        int storyMan = (int)Singleton<UserInfoManager>.Instance.storyMan;
        int videoCount = Singleton<UserInfoManager>.Instance.GetVedioHintCount(storyMan.ToString());

        // Example: a stored count of 3 shows "3/5".
        this.videoCount.text = videoCount.ToString() + "/5";
    }

    public override void EndLayer()
    {
        base.EndLayer();
        gameObject.SetActive(false);
    }

    public void OnClose()
    {
        EndLayer();
    }

    public void OnVideoView()
    {
        // 정답을 이미 획득했는지 체크
        int storyMan = (int)Singleton<UserInfoManager>.Instance.storyMan;
        string key = string.Format("{0}_{1}", storyMan, Singleton<UserInfoManager>.Instance.curStoryDay);
        bool hasIsAnswer = Singleton<UserInfoManager>.Instance.HasSelect(key);
        if (hasIsAnswer)
        {
            PopupManager.Instance.CallPopup(PopupManager.POPUP_TYPE.OK, Localization.Get("Text_344"), Localization.Get("Text_54"), true);
            // OnPopupCallback is raised even when the answer is already owned, so subscribers such
            // as the choice layer refresh and show the hint.
            if (Singleton<EventManager>.Instance.OnPopupCallback != null)
            {
                Singleton<EventManager>.Instance.OnPopupCallback();
            }
            OnClose();
            return;
        }

        Singleton<Day7VideoAdManager>.Instance.ShowVideoAd();
    }

    public void OnVideoReward()
    {
        // 현재 진행중인 캐릭터 확인
        int storyMan = (int)Singleton<UserInfoManager>.Instance.storyMan;
        // 비디오 힌트 추가
        int videoHintCount = Singleton<UserInfoManager>.Instance.GetVedioHintCount(storyMan.ToString());
        // Example: a stored count of 2 becomes 3 and is saved back under the character's key. The
        // limit of 5 is checked only by the caller that opens this layer.
        videoHintCount++;
        // 비디오 힌트 횟수 저장
        Singleton<UserInfoManager>.Instance.BuyVedioHint(storyMan.ToString(), videoHintCount);

        // 비디오 정답
        string key = string.Format("{0}_{1}", storyMan, Singleton<UserInfoManager>.Instance.curStoryDay);
        // Uses the same "<character>_<day>" key that OnVideoView and the choice layer check.
        Singleton<UserInfoManager>.Instance.BuySelect(key);

        // Closing disables the object, and OnDisable detaches the ad handler, so one ad grants one
        // reward.
        OnClose();

        if (Singleton<EventManager>.Instance.OnPopupCallback != null)
        {
            Singleton<EventManager>.Instance.OnPopupCallback();
        }
        Singleton<CloudManager>.Instance.DataSave();
    }
}
