/*
 * Dresses a character made of layered UI2DSprite parts by loading each part's sprite from a
 * per-character asset bundle. CurrentItemEquip runs from OnEnable through Init unless isDirect is
 * set. It clears every part with StripItem, then equips each item id that LookManager reports for
 * characterNum. EquipItem looks the item up in ItemManager, clears its part, loads the sprite by
 * image name through SpriteLoad and GetBundlePath, and follows shareItem to a linked item.
 * Non-preview characters register with LookManager while enabled, and FaceChange and EyebrowChange
 * later swap expression frames by adding a frame number to the equipped image name.
 */
using UnityEngine;
using System;
using System.IO.Compression;

public class Character : MonoBehaviour
{
	/// <summary>
	/// The values also serve as indices into typeObj: SINGLE is 0 and SET is 1.
	/// </summary>
	public enum EQUIP_ITEM_TYPE { SINGLE, SET }	//	장착 가능 아이템 종류

	[Header("캐릭터 번호 (반드시필요)")]
	public int	characterNum;	//	캐릭터 구별번호

	[Header("기본템")]
	private SetItem mDefaultSet;

	[Header("장착 아이템 이미지들")]
	public UI2DSprite	spriteBody;		//	Body
	public UI2DSprite	spriteHair;		//	Hair
	public UI2DSprite	spriteBackHair;	//	BackHair
	public UI2DSprite	spriteEyebrow;	//	Eyebrow
	public UI2DSprite[]	spriteFace;		//	Face

	public UI2DSprite	spriteTop;		//	TopsAndBottoms
	public UI2DSprite	spriteBottoms;	//	TopsAndBottoms

	public UI2DSprite	spriteAcc;		//	Accessory

	public UI2DSprite	spriteAcc_2;	//	Accessory2

	public UI2DSprite	spriteSet;		//	Set

	public UI2DSprite spriteHood;		//	후드티

	[Header("현재 장착 타입 오브젝트")]
	public GameObject[] typeObj;

	[Header("애니메이션")]
	public Animation		zoomAnim;	//	줌인, 줌아웃 애니메이션
	public GameObjAnim faceAnim;		// 남성 페이스 애니메이션

	public bool isPreview = false;      //코즈튜브에서 자동생성되는 캐릭터의 경우

	public bool isDirect; //인게임 최초소환시 온에이블 호출 안되게 하는 값.

	#region : Property	:	< 캐릭터에게  >
	/// <summary>
	/// Fetched from LookManager on the first read and cached. If the fetch gives null, the field
	/// stays null and the next read fetches again.
	/// </summary>
	public SetItem defaultSet { get { if (object.Equals(mDefaultSet, null)) mDefaultSet = LookManager.Instance.GetDefaultInfo(characterNum); return mDefaultSet; } }

	//	패키지 상태
	public bool isPackage
	{
		get 
		{
			// The getter always asks LookManager; the setter only switches typeObj and stores
			// nothing, so reading back after a set does not return the set value.
			return LookManager.Instance.IsPackage(characterNum);
		}
		set 
		{	
			// Both the SINGLE and SET objects are needed; with fewer than two entries the switch
			// is skipped.
			if(typeObj.Length < 2) return;

			// Exactly one of the two objects stays active: SINGLE when the value is false, SET
			// when it is true.
			typeObj[(int)EQUIP_ITEM_TYPE.SINGLE].SetActive(!value);
			typeObj[(int)EQUIP_ITEM_TYPE.SET].SetActive(value);
		}
	}
	#endregion

	void OnEnable()
	{
        // isDirect skips only the re-dress; registration with LookManager below still happens.
        if (!isDirect)
        {
            Init();
        }

		// Preview characters stay out of LookManager's registry, and OnDisable mirrors this check
		// so they are never removed either.
		if(!isPreview)
			LookManager.Instance.AddCharacter(characterNum, this);
	}

    void OnDisable()
    {
		if(!isPreview)
			LookManager.Instance.RemoveCharacter(characterNum, this);
    }

    #region Init()
    //	캐릭터 초기화
    public void Init()
	{
		CurrentItemEquip();
	}
	#endregion

	#region EquipItem(int _itemNum)	:	<아이템 장착>	| { 아이템 번호 }
	//	아이템 장착	|	param0. 아이템 번호
	public void EquipItem(int _itemNum)
	{
		//	null 체크
		EquipItem item = ItemManager.Instance.GetItem<EquipItem>(_itemNum);
		// An unknown item number returns early, before anything is stripped, so the current look
		// stays as it is.
		if(object.Equals(item, null))
		{
			return;
		}

		//	설정
		string		img		= item.img;											// 이미지 이름
		// item.parts must match an EQUIP_TYPE member name exactly, because Enum.Parse throws on
		// any other string.
		EQUIP_TYPE	partEnum= (EQUIP_TYPE)Enum.Parse(typeof(EQUIP_TYPE), item.parts);	// 파트
		// The part is cleared before loading. For hair or hood this also clears backHair, so a
		// back-hair layer left over from the previous item disappears.
		StripItem(partEnum);								// 장착해제

		//	부위별 처리
		switch(partEnum)
		{
		//	아이템 부위 종류별 처리
		case EQUIP_TYPE.body:

			spriteBody.sprite2D = SpriteLoad(img);
			spriteBody.MakePixelPerfect();
			spriteBody.depth = item.depth;
			break;

		case EQUIP_TYPE.hair:

			spriteHair.sprite2D = SpriteLoad(img);
			spriteHair.MakePixelPerfect();
			spriteHair.depth = item.depth;
			break;

		case EQUIP_TYPE.backHair:

			spriteBackHair.sprite2D = SpriteLoad(img);
			spriteBackHair.MakePixelPerfect();
			spriteBackHair.depth = item.depth;
			break;

		case EQUIP_TYPE.eyebrow:

			// Eyebrow images are numbered by frame and equipping shows frame 1; an image named
			// brow loads brow1.
			spriteEyebrow.sprite2D = SpriteLoad(img + 1.ToString());
			spriteEyebrow.MakePixelPerfect();
			spriteEyebrow.depth = item.depth;
			break;

		case EQUIP_TYPE.face:
			// The first two face slots get frames 1 and 2. The loop stops early if the prefab has
			// fewer slots.
			for(int i = 0; i < 2; i++)
			{
				if (i >= spriteFace.Length)
					break;

				spriteFace[i].sprite2D = SpriteLoad(img + (i + 1).ToString());
				spriteFace[i].MakePixelPerfect();
				spriteFace[i].depth = item.depth;
			}
			if(spriteFace.Length > 2)
			{
				// For the heroine, the third slot uses a fixed image, not the equipped face's
				// frame 3.
				if(characterNum.Equals((int)CHARACTERS.HEROINE))
					spriteFace[2].sprite2D = SpriteLoad("g1_face_1_3");
				else
					spriteFace[2].sprite2D = SpriteLoad(img + 3.ToString());
				spriteFace[2].MakePixelPerfect();
				spriteFace[2].depth = item.depth;
			}
			break;

		case EQUIP_TYPE.top:

			spriteTop.sprite2D = SpriteLoad(img);
			spriteTop.MakePixelPerfect();
			spriteTop.depth = item.depth;
			break;

		case EQUIP_TYPE.bottom:

			spriteBottoms.sprite2D = SpriteLoad(img);
			spriteBottoms.MakePixelPerfect();
			spriteBottoms.depth = item.depth;
			break;

		case EQUIP_TYPE.acc:

			spriteAcc.sprite2D = SpriteLoad(img);
			spriteAcc.MakePixelPerfect();
			spriteAcc.depth = item.depth;
			break;

		case EQUIP_TYPE.acc_2:

			spriteAcc_2.sprite2D = SpriteLoad(img);
			spriteAcc_2.MakePixelPerfect();
			spriteAcc_2.depth = item.depth;
			break;

		case EQUIP_TYPE.package:

			spriteSet.sprite2D = SpriteLoad(img);
			spriteSet.MakePixelPerfect();
			spriteSet.depth = item.depth;
			break;

		//	후드 관련
		case EQUIP_TYPE.hood:

			spriteHood.sprite2D = SpriteLoad(img);
			spriteHood.MakePixelPerfect();
			spriteHood.depth = item.depth;
			break;
		}

		// A positive shareItem runs a second EquipItem for the linked item, which clears and fills
		// its own part after this one.
		if(item.shareItem > 0)
			EquipItem(item.shareItem);
	}
	#endregion

	#region DefaultItemEquip()	:	<기본템 장착>
	//	기본템 장착
	public void DefaultItemEquip()
	{
		//	아이템 장착 해제 || 파트별로 순차진행.
		for(int i = 0; i < Enum.GetValues(typeof(EQUIP_TYPE)).Length; i++)
			DefaultItem((EQUIP_TYPE)i);
	}
	#endregion
	#region DefaultItem(EQUIP_TYPE _type)	:	<기본템 설정>
	//	기본템 설정 param : 파트 종류
	public void DefaultItem(EQUIP_TYPE _type)
	{
		// 기본 템 ID
		int defaultItemID = 0;

		//	부위별 처리
		switch(_type)
		{
		//	아이템 부위 종류별 처리
		case EQUIP_TYPE.body:
			{
				// Ids come from the cached defaultSet. An id of zero or less clears the part
				// rather than equipping anything.
				defaultItemID = defaultSet.body;
			}
			break;

		case EQUIP_TYPE.hair:
			{
				defaultItemID = defaultSet.hair;
			}
			break;

		case EQUIP_TYPE.face:
			{
				defaultItemID = defaultSet.face;
			}
			break;

		case EQUIP_TYPE.top:
			{
				defaultItemID = defaultSet.top;
			}
			break;

		case EQUIP_TYPE.bottom:
			{
				defaultItemID = defaultSet.bottom;
			}
			break;

		case EQUIP_TYPE.acc:
			{
				defaultItemID = defaultSet.acc;
			}
			break;

		case EQUIP_TYPE.acc_2:
			{
				defaultItemID = defaultSet.acc_2;
			}
			break;

        case EQUIP_TYPE.hood:
            {
                defaultItemID = defaultSet.hood;
            }
            break;
        // backHair, eyebrow, package and ETC have no default entry, so these parts are left as
        // they are.
        default:
			return;
		}

		//	아이템 장착 -> 기본템이 없으면 장착 상태를 해제
		if(defaultItemID <= 0)
			StripItem(_type);
		else
			EquipItem(defaultItemID);
	}
	#endregion

	#region StripItem(EQUIP_TYPE _type)	:	<아이템 장착 해제>
	//	아이템 장착 해제
	public void StripItem(EQUIP_TYPE _type)
	{
		//	부위별 처리
		switch(_type)
		{
		//	아이템 부위 종류별 처리
		case EQUIP_TYPE.body:
			spriteBody.sprite2D = null;
			break;

		case EQUIP_TYPE.hair:
			spriteHair.sprite2D = null;
			// Clearing hair also clears backHair so the back layer never outlives its hair; hood
			// does the same further down.
			StripItem(EQUIP_TYPE.backHair);
			break;

		case EQUIP_TYPE.backHair:
			// Null-checked parts may be left unassigned on a prefab and are skipped when missing.
			if(object.Equals(spriteBackHair, null))
				break;
			spriteBackHair.sprite2D = null;
			break;

		case EQUIP_TYPE.face:
			// Clears every face slot, however many the prefab has.
			for(int i = 0; i < spriteFace.Length; i++)
                spriteFace[i].sprite2D = null;
			break;

		case EQUIP_TYPE.top:
			spriteTop.sprite2D = null;
			break;

		case EQUIP_TYPE.bottom:
			if(object.Equals(spriteBottoms, null))
				break;
			spriteBottoms.sprite2D = null;
			break;

		case EQUIP_TYPE.acc:
			spriteAcc.sprite2D = null;
			break;

		case EQUIP_TYPE.acc_2:
			if(object.Equals(spriteAcc_2, null))
				break;
			spriteAcc_2.sprite2D = null;
			break;

		case EQUIP_TYPE.package:

			if(object.Equals(spriteSet, null))
				break;
			spriteSet.sprite2D = null;
			break;

			//	후드 관련
		case EQUIP_TYPE.hood:
			if(object.Equals(spriteHood, null))
				break;
			spriteHood.sprite2D = null;
			StripItem(EQUIP_TYPE.backHair);
			break;
		}
	}
	#endregion

	#region CurrentItemEquip()	:	<현재 장착된 아이템 장착>
	//	현재 장착된 아이템 장착
	public void CurrentItemEquip()
	{
		//	reset clothes
		for(int i = 0; i < Enum.GetValues(typeof(EQUIP_TYPE)).Length; i++)
			StripItem((EQUIP_TYPE)i);

		//	장착
		string[] ids = LookManager.Instance.GetEquipItemIds(characterNum);
		// Every part was stripped first, so parts missing from this list end up empty. int.Parse
		// throws on any id that is not a number.
		for(int i = 0; i < ids.Length; i++)
			EquipItem(int.Parse(ids[i]));

		// Assigning the property switches typeObj to match LookManager's current package state.
		isPackage = LookManager.Instance.IsPackage(characterNum);
    }
    #endregion

    //Sprite 로드
    #region SpriteLoad(string _imgName) : 스프라이트 로드
    Sprite SpriteLoad(string _imgName)
	{
		Sprite spr = null;

        string path = GetBundlePath();
        // Loads the sprite by asset name from the bundle that GetBundlePath picks for
        // characterNum, on every call.
        spr = AssetBundleManager.Instance.getAssetBundle(path).LoadAsset<Sprite>(_imgName);
        return spr;
	}
	#endregion
	#region GetBundlePath() : 캐릭터 번들 경로 리턴
	private string GetBundlePath() {
        string bundleName = string.Empty;
        // Maps characterNum to a short bundle name, which is then joined into the bundle path.
        CHARACTERS cha = (CHARACTERS)characterNum;
        switch (cha)
        {
            case CHARACTERS.HEROINE:
                {
                    bundleName = "g1";
                }
                break;

            case CHARACTERS.WOOBIN:
                {
                    bundleName = "b1";
                }
                break;

            case CHARACTERS.HAEJIN:
                {
                    bundleName = "b2";
                }
                break;

            case CHARACTERS.DOWON:
                {
                    bundleName = "b3";
                }
                break;

            case CHARACTERS.TAEHEE:
                {
                    bundleName = "b4";
                }
                break;

            case CHARACTERS.PARANG:
                {
                    bundleName = "b5";
                }
                break;

            case CHARACTERS.HAYAN:
                {
                    bundleName = "n1";
                }
                break;

            case CHARACTERS.MOM:
                {
                    bundleName = "n2";
                }
                break;

            case CHARACTERS.FRIEND:
                {
                    bundleName = "n3";
                }
                break;
        }


        string path = "https://cdn.example/DuckOfTheDuck_Global/Android/" + bundleName+ ".assetBundle";

        return path;
    }
    #endregion
    #region FaceChange() : 얼굴 변경
    public void FaceChange(int _faceNum)
    {
        // The base image name comes from the face item LookManager holds as equipped, and the
        // frame number is added to it.
        string img = LookManager.Instance.GetEquipPartsItem(characterNum, EQUIP_TYPE.face.ToString()).img;

        // The eyebrow changes first, using the same frame number.
        EyebrowChange(_faceNum);

        if (object.Equals((CHARACTERS)characterNum, CHARACTERS.HEROINE))
        {//여자주인공일경우
            // For the heroine, frames 3 and 4 use a fixed base name, so _faceNum 3 loads
            // g1_face_1_3 whatever face is equipped.
            if (_faceNum.Equals(3) || _faceNum.Equals(4))
            {//기본형 의상 변신에 따른 랜덤이미지 처리.
                img = "g1_face_1_";
                spriteFace[0].sprite2D = SpriteLoad(img + _faceNum);
            }
            else
            {
                spriteFace[0].sprite2D = SpriteLoad(img + _faceNum);
                
            }
        }
        else
        {
            spriteFace[0].sprite2D = SpriteLoad(img + _faceNum);
        }
        // For characterNum up to 11, frame 1 turns on the parent GameObjAnim. Any other frame
        // turns it off and sets slot alphas to 1, 0, 0, so only slot 0 shows.
        if(characterNum <= 11)
        {
            if (_faceNum.Equals(1))
            {
                spriteFace[0].GetComponentInParent<GameObjAnim>().enabled = true;
            }
            else
            {
                spriteFace[0].GetComponentInParent<GameObjAnim>().enabled = false;
                FaceAlpahCtr(0, 1f);
                FaceAlpahCtr(1, 0f);
                FaceAlpahCtr(2, 0f);
            }
        }

        // If the requested frame loaded nothing, the method calls itself with frame 1.
        if(object.Equals(spriteFace[0].sprite2D, null))
        {
            FaceChange(1);
            Debug.Log("face null");
        }

        spriteFace[0].MakePixelPerfect();
    }
    #endregion
    #region FaceAlpahCtr(int faceNum, float _alpha) : 페이스 알파값 제어 (보류)
    private void FaceAlpahCtr(int faceNum, float _alpha) {
        // Adds an AnimatedAlpha on first use so the alpha can always be set.
        if (object.Equals(spriteFace[faceNum].GetComponent<AnimatedAlpha>(), null))
        {
            spriteFace[faceNum].gameObject.AddComponent<AnimatedAlpha>();
        }
        spriteFace[faceNum].GetComponent<AnimatedAlpha>().alpha = _alpha;
    }
    #endregion
    #region EyebrowChange(int _faceNum) : 눈섭 변경
    private void EyebrowChange(int _faceNum) {
        string img = LookManager.Instance.GetEquipPartsItem(characterNum, EQUIP_TYPE.eyebrow.ToString()).img;
        // Face frames 2 and 3 both show eyebrow frame 1; other frames match, so face 4 loads the
        // eyebrow image plus 4.
        if (_faceNum.Equals(2) || _faceNum.Equals(3))
        {
            spriteEyebrow.sprite2D = SpriteLoad(img + 1);
        }
        else
        {
            spriteEyebrow.sprite2D = SpriteLoad(img + _faceNum);
        }
        spriteEyebrow.MakePixelPerfect();
    }
    #endregion

    #region FaceAnimOnOff(bool _isOn) : 남성 페이스 에니매이션 작동여부
    public void FaceAnimOnOff(bool _isOn) {
        // faceAnim is optional, and nothing happens without it.
        if (object.Equals(faceAnim, null))
        {
            return;
        }

        if (_isOn)
        {
            // Both branches call ObjDeactive(0) first; only the enabled flag differs.
            faceAnim.ObjDeactive(0);
            faceAnim.enabled = true;
        }
        else
        {
            faceAnim.ObjDeactive(0);
            faceAnim.enabled = false;
        }
    }
    #endregion
}
