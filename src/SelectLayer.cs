/*
 * Shows one story choice set. SetSelect uses the normal set when more than two texts are given,
 * and the paid set otherwise. For the normal set it records the index of the highest reward in
 * mTopSelectNum. OnHint then highlights that index, provided a hint was bought or the answer is
 * already owned; otherwise it opens the answer-sheet layer. While enabled, OnHint and SetVideoHint
 * are attached to OnPopupCallback, so a purchase or video reward that raises the event shows the
 * hint and refreshes the video-hint UI.
 */
using UnityEngine;

public class SelectLayer : MonoBehaviour
{
    //[ 레퍼런스  ] -------------------------------------------------
    public EpisodeScene     episodeScene;
    
    //[ 선택지    ] -------------------------------------------------
    [Header("선택지")]
    public GameObject       normalSelect;
    public GameObject       cashSelect;
    public Select[]         normalSelectItems;
    public Select[]         cashSelectItems;

    //[ 비디오 힌트 ] -----------------------------------------------
    [Header("비디오 힌트")]
    public UILabel          hintLabel;
    public GameObject       videoHintBtn;

    //[ 결제 선택지 ] -----------------------------------------------
    [Header("과금 선택지 가격표")]
    public GameObject       cashObj;

    //[ 레이어    ] -------------------------------------------------
    [Header("레이어")]
    public AnswerSheetLayer answerSheetLayer;
    public VideoHintLayer   videoHintLayer;

    //[ 히든값 ] ---------------------------------------------------
    private CHARACTERS      mCharacter;
    private int             mTopSelectNum;
    private bool            mIsHint;

    #region 초기화 및 컨트롤
    private void OnEnable()
    {
        // VideoHintLayer raises OnPopupCallback after a reward. These two handlers then highlight
        // the answer and update the hint count and button.
        Singleton<EventManager>.Instance.OnPopupCallback += OnHint;
        Singleton<EventManager>.Instance.OnPopupCallback += SetVideoHint;

        // UI변경
        BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.FREE_CHARGE);
    }

    private void OnDisable()
    {
        Singleton<EventManager>.Instance.OnPopupCallback -= OnHint;
        Singleton<EventManager>.Instance.OnPopupCallback -= SetVideoHint;

        // UI변경
        BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.TITLE);

        // Both groups are hidden on disable, so the next SetSelect shows only the one it
        // activates.
        normalSelect.SetActive(false);
        cashSelect.SetActive(false);
    }
    #endregion

    #region 선택지 초기화
    public void SetSelect(CHARACTERS _chr, string[] _ments, string[] _rewards)
    {
        // 현재 캐릭터 스토리 저장
        mCharacter = _chr;
        // A new choice set may show its hint again.
        mIsHint = false;

        // Example: three texts use the normal set, and two texts use the paid set.
        if (_ments.Length > 2)
        {
            // 비디오 힌트 보기
            SetVideoHint();

            // 기본 선택지
            int topSelectNum = 0;
            // The loop runs over normalSelectItems.Length, so _ments and _rewards need at least
            // that many entries.
            for (int i = 0; i < normalSelectItems.Length; i++)
            {
                // An empty reward counts as 0 and is written back into the caller's array.
                if (string.IsNullOrEmpty(_rewards[i]))
                {
                    _rewards[i] = "0";
                }

                int point = int.Parse(_rewards[i]);
                // A strict comparison means ties keep the first index. Example: rewards "5", "10",
                // "10" give mTopSelectNum 1.
                if (topSelectNum < point)
                {
                    topSelectNum = point;
                    mTopSelectNum = i;
                }

                normalSelectItems[i].Set(i, Singleton<CharacterManager>.Instance.HeroineNameChange(_ments[i]), _rewards[i]);
            }
            normalSelect.SetActive(true);
        }
        else
        {
            // 결제가 완료 되었는지 체크 : 결제 완료시 가격 비활성화
            string key = string.Format("{0}_{1}", (int)mCharacter, Singleton<UserInfoManager>.Instance.curStoryDay);
            // The key is "<character>_<day>". A stored purchase hides the price object.
            bool hasSelect = Singleton<UserInfoManager>.Instance.HasSelect(key);
            if (hasSelect)
            {
                cashObj.SetActive(false);
            }

            // 결제 선택지
            for (int i = 0; i < cashSelectItems.Length; i++)
            {
                cashSelectItems[i].Set(i, Singleton<CharacterManager>.Instance.HeroineNameChange(_ments[i]), _rewards[i]);
            }
            cashSelect.SetActive(true);
        }
    }
    #endregion

    #region 선택지 힌트
    // 힌트 컨트롤
    public void OnHint()
    {
        // 힌트 구매를 했는지 체크
        int storyMan = (int)mCharacter;
        // The hint purchase is checked per character, while the answer purchase is checked per
        // character and day.
        bool hasHint = Singleton<UserInfoManager>.Instance.HasHint(storyMan.ToString());

        // 선택지 선택 유무 체크
        string key = string.Format("{0}_{1}", (int)mCharacter, Singleton<UserInfoManager>.Instance.curStoryDay);
        bool hasSelect = Singleton<UserInfoManager>.Instance.HasSelect(key);

        // 모두 false인경우 팝업 생성
        if (!hasHint && !hasSelect)
        {
            // With neither purchase, the answer-sheet layer opens instead of the highlight.
            episodeScene.AddLayer(answerSheetLayer);
            return;
        }

        // 중첩 재생이 안되게 취소
        if (mIsHint)
        {
            // mIsHint stops a second call from replaying the animations for the same set.
            return;
        }
        mIsHint = true;

        // 기본 선택지
        for (int i = 0; i < normalSelectItems.Length; i++)
        {
            // Only the top-reward item gets the on animation; every other item gets the off
            // animation.
            if (i.Equals(mTopSelectNum))
            {
                normalSelectItems[i].Hint(true);
            }
            else
            {
                normalSelectItems[i].Hint(false);
            }
        }
    }
    #endregion
	#region 비디오 힌트
    public void OnVideoHint()
    {
       // 내 현재 비디오 힌트 획득횟수 획득
        int videoHintCount = Singleton<UserInfoManager>.Instance.GetVedioHintCount(((int)mCharacter).ToString());
        // 총횟수가 5회를 넘으면 리턴
        if (videoHintCount >= 5)
        {
            return;
        }

        // 비디오 보상 레이어 생성
        episodeScene.AddLayer(videoHintLayer);
    }

    private void SetVideoHint()
    {
        // 내 현재 비디오 힌트 획득횟수 획득
        int videoHintCount = Singleton<UserInfoManager>.Instance.GetVedioHintCount(((int)mCharacter).ToString());
        // 비디오 힌트 UI 설정
        hintLabel.text = string.Format("[829ec7FF]HINT[-] [4da5ffFF]{0}/5[-]", videoHintCount);

        // 정답을 구매했는지 체크
        bool hasHint = Singleton<UserInfoManager>.Instance.HasHint(((int)mCharacter).ToString());
        // The button is hidden when the hint is already bought or when isUseDay7Ad returns false.
        if (hasHint || !Day7ADLib.Instance.isUseDay7Ad())
        {
            videoHintBtn.SetActive(false);
        }
        else
        {
            videoHintBtn.SetActive(true);
        }
    }
    #endregion
}
