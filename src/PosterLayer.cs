/*
 * Profile screen for the male characters. Choosing a tab calls UpdateInfo, which swaps the pooled
 * character model under chrPivot, fills the profile labels and binds each ManItem and SecretCard
 * to that character's items. StartLayer resets to HAYAN with the item and card panels hidden,
 * unless hasCharacter asks to keep the current character. EndLayer plays the entry and tab
 * animations backwards and hands back to the wait scene. mCurChr tracks which pooled model is
 * spawned, so every swap despawns it before spawning the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PosterLayer : BCLayer {
    //--------------------- Public Variable ---------------------//
    public bool hasCharacter { get; set; }
    public Animation changeAnim;
    /// <summary>
    /// While true, EndLayer does nothing at all, including the base layer call.
    /// </summary>
    public bool isChange;
    [Header("남캐들 탭 토글")]
    public UIToggle[] manToggles;
    [Header("컨트롤 필요한 UI")]
    public UILabel nameLabel;
    public UILabel age;
    public UILabel birthday;
    public UILabel school;
    public GameObject itemPivot;
    public GameObject cardPivot;
    [Header("캐릭터 피봇")]
    public Transform chrPivot;
    [Header("애니메이션")]
    public Animation tabAnim;
    [Header("아이템, 카드")]
    public ManItem[] manItems;
    public SecretCard[] cards;
    //--------------------- Private Variable ---------------------//
    private CHARACTERS mCurChr = CHARACTERS.HAYAN;

    //--------------------- Unity Control Function ---------------------//
    private void OnEnable () {
        // mCurChr is set to HAYAN before calling UpdateInfo so that its same-character check does
        // not return early. Re-enabling with any other stored character rebuilds the profile,
        // items and cards. If the stored character is HAYAN, UpdateInfo only plays the button
        // sound.
        CHARACTERS _curChr = mCurChr;
        mCurChr = CHARACTERS.HAYAN;
        UpdateInfo(_curChr);
        Singleton<AudioManager>.Instance.PlayBGM("bgm_poster");
    }

    //--------------------- Public Function ---------------------//
    public override void StartLayer() {
        base.StartLayer();

        // Init runs on every start unless hasCharacter was set just before it.
        if (!hasCharacter) {
            Init();
        } else {
            hasCharacter = false;
        }
        changeAnim["WaitScene_Anim"].speed = 1.0f;
        changeAnim.Play("WaitScene_Anim");
        Singleton<AudioManager>.Instance.PlayBGM("bgm_poster");
    }

    public override void EndLayer() {
        if (isChange) {
            return;
        }
        base.EndLayer();
        // Starting at the clip's end with speed -1 plays the entry animation in reverse.
        changeAnim["WaitScene_Anim"].time = changeAnim["WaitScene_Anim"].length;
        changeAnim["WaitScene_Anim"].speed = -1.0f;
        changeAnim.Play("WaitScene_Anim");
        
        // A tab animation still at time 0 would have nothing to rewind, so it is moved to its end
        // before being reversed.
        if (tabAnim["Poster_Tab"].time <= 0.0f) {
            tabAnim["Poster_Tab"].time = tabAnim["Poster_Tab"].length;
        }
        tabAnim["Poster_Tab"].speed = -1.0f;
        tabAnim.Play();

        WaitScene.Instance.WaitSceneAnimStart();
        Singleton<AudioManager>.Instance.PlayBGM("bgm_room");
    }
    //--------------------- Private Function ---------------------//
    private void Init () {
        // Init binds no ManItem or SecretCard; their panels stay hidden until a tab calls
        // UpdateInfo.
        for (int i = 0; i < manToggles.Length; i++) {
            manToggles[i].Set(false, true);
        }
        Singleton<CharacterPool>.Instance.DespawnCharacter(mCurChr);
        mCurChr = CHARACTERS.HAYAN;
        SetProfile(Singleton<CharacterManager>.Instance.GetProfile(CHARACTERS.HAYAN));
        chrPivot.localPosition = GetCharacterPivotPos(mCurChr);
        Singleton<CharacterPool>.Instance.SpawnCharacter(mCurChr, chrPivot, false);

        itemPivot.SetActive(false);
        cardPivot.SetActive(false);
    }

    public void UpdateInfo (CHARACTERS _chr) {
		// Picking the character already shown only plays the click sound.
		if (mCurChr.Equals(_chr)) {
			Singleton<AudioManager>.Instance.PlaySFX("button");
			return;
		}
        
        Singleton<CharacterPool>.Instance.DespawnCharacter(mCurChr);
        mCurChr = _chr;
        
		SetProfile(Singleton<CharacterManager>.Instance.GetProfile(_chr));
        chrPivot.localPosition = GetCharacterPivotPos(mCurChr);
        Singleton<CharacterPool>.Instance.SpawnCharacter(_chr, chrPivot, false);
        
        // Items and cards are paired by index, so both the array from GetManItem and cards must be
        // at least as long as manItems. Card i opens story number i + 1.
        int[] _manItems = Singleton<ItemManager>.Instance.GetManItem(_chr);
        for (int i = 0; i < manItems.Length; i++) {
            manItems[i].Set(mCurChr, _manItems[i]);
            cards[i].Set(mCurChr, _manItems[i], i);
        }
        StartCoroutine(ItemAndCardAnim());
		Singleton<AudioManager>.Instance.PlaySFX("button");
	}

    private IEnumerator ItemAndCardAnim () {
        // Turning the pivots off and then on re-runs OnDisable and OnEnable on their active
        // children. This makes ManItems and SecretCards re-subscribe and makes cards reset their
        // tween position.
        itemPivot.SetActive(false);
        cardPivot.SetActive(false);
        itemPivot.SetActive(true);
        cardPivot.SetActive(true);
        yield return null;
    }

    private void SetProfile(Profile _profile) {
        nameLabel.text = _profile.fullName;
        age.text = _profile.age;
        birthday.text = _profile.birthday;
        school.text = _profile.school;
    }

    /// <summary>
    /// Per-character local offset for the model; characters not listed stay at Vector3.zero.
    /// </summary>
    private Vector3 GetCharacterPivotPos(CHARACTERS _chr) {
        Vector3 _pos = Vector3.zero;
        switch(_chr) {
            case CHARACTERS.WOOBIN:
                _pos = new Vector3(-103f, -482, 0f);
                break;
            case CHARACTERS.HAEJIN:
                _pos = new Vector3(-166f, -547, 0f);
                break;
            case CHARACTERS.DOWON:
                _pos = new Vector3(-112f, -547, 0f);
                break;
            case CHARACTERS.TAEHEE:
                _pos = new Vector3(-132f, -547, 0f);
                break;
            case CHARACTERS.PARANG:
                _pos = new Vector3(-132f, -500, 0f);
                break;
            case CHARACTERS.HAYAN:
                _pos = new Vector3(-167f, -500, 0f);
                break;
            default:
                break;
        }
        return _pos;
    }
}
