using System;
using UnityEngine;

/// <summary>
/// Shared hub for UI events, plus bool flags that persist through Prefs rather than living in
/// memory.
/// </summary>
public class EventManager : Singleton<EventManager> {

    // 소셜 이벤트 참여했는지 확인 : SNSLayer->FreeChargeLayer
    public Action OnSocialEvent;

    public Action OnAttendSave;                 // 출석체크 저장
    public Action<AttendanceReward> OnAttendReward; // 출석체크 보상 받기

    public Action OnFadeOutEnd;                 // FadeOutView 종료

    public Action OnPostChange;                 // 우편함의 변화가 있는지 확인 
    public Action OnAttractivePoint;            // 매력도가 오르면 연출 필요
    public Action OnStarPoint;                  // 별의 변화가 있는지 확인
    public Action OnFavoriteLayerAnimEnd;       // 호감도 레이어 나올때 애니메이션 끝났는지 확인
    public Action OnSeatAnimEnd;                // 인연 세팅 나올때 애니메이션 끝났는지 확인
    public Action OnSNSDataAdd;                  // SNS 데이터 추가 확인
    public Action OnSNSDataChange;               // SNS 데이터 변화 있는지 확인
    public Action<bool> OnBtnColliderEnabled;   // 버튼들 콜라이더(터치) 비활성화 처리
    public Action OnToggleDeactive;             // 토글 비활성화 처리
    public Action OnShopBtnUpdate;              // 상점에서 문제발생하면 우편/건의함/소셜 뱃지 사라짐 예외처리
    public Action OnTalkPass;                   // 대화 넘기기 온 오프로 작동하게
    public Action OnDirectEnd;                  // 연출 끝나면

    public Action OnMinicutExit;
    public Action<int> OnCutView;               // 미니컷 연출상황 확인 (미니컷팅 후 , 미니컷 종료 시)

    public Action OnPopupCallback;              // Popup 관련

    public Action OnLoginSuccess;              // 로그인 끝났는지 확인

    public Action OnMissionAlarm;              // 알림팝업에서 미션체크
    public Action OnAlbumAlarm;                // 앨범 알림체크
    public Action OnSettingName;               // 이름 바뀌면 체크
    
    /// <summary>
    /// Each of these properties reads and writes Prefs on every access, so its value survives app
    /// restarts.
    /// </summary>
    public bool openFavoriteLayer               // 호감도 레이어 스르륵 뜨게
    {
        set { Prefs.Save("favoriteOpenKey", value); }
        get { return Prefs.Load<bool>("favoriteOpenKey"); }
    }

    public bool midAD {
        set { Prefs.Save("midAdKey", value); }
        get { return Prefs.Load<bool>("midAdKey"); }
    }

    public bool openReviewLayer
    {
        set { Prefs.Save("reviewKey", value); }
        get { return Prefs.Load<bool>("reviewKey"); }
    }

    public bool spinOffCheck {
        set { Prefs.Save("spinOffCheckKey", value); }
        get { return Prefs.Load<bool>("spinOffCheckKey"); }
    }

    /// <summary>
    /// Stored as an int; an unsaved key loads as the default int, which is cast straight to
    /// CHARACTERS.
    /// </summary>
    public CHARACTERS spinChr {
        set { Prefs.Save("spinOffCharacterKey", (int)value); }
        get { return (CHARACTERS)Prefs.Load<int>("spinOffCharacterKey"); }
    }

    public void OnSpinoff()
    {
        // Does nothing when no WaitScene is loaded.
        if (WaitScene.Instance == null) { return; }

        WaitScene.Instance.posterLayer.hasCharacter = true;
        WaitScene.Instance.OnPoster();
    }
}
