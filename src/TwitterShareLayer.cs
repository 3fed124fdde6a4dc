/*
 * Shows a share card with an outfit on one character or on a couple, then shares a screenshot of
 * it and pays stars on success. SetShareChr or SetCoupleShare builds the character models, texts
 * and effect, and records which kind of share this is. OnShare captures the screen and hands it to
 * SharePlugin, whose callback OnShareSuccess pays the reward for that kind. The models are kept in
 * mObjList and destroyed when the layer ends, so each opening needs a fresh set-up call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TwitterShareLayer : BCLayer
{
    private enum SHARE_TYPE
    {
        SINGLE,
        SET,
        COUPLE
    }

    public Transform pivot;

    public UILabel itemNameLabel;
    public UILabel mentLabel;
    public UILabel shareReward;
    public GameObject coupleEffect;
    public GameObject soloEffect;
    public GameObject shareBtn;

    /// <summary>
    /// Needs two entries: slot 0 for the heroine and slot 1 for the partner.
    /// </summary>
    public Transform[] couplePivot = new Transform[2];

    public screenShot screenShot;

    string mItemName;
    /// <summary>
    /// Holds every model created for the current card; ShareChrInit destroys them all when the
    /// layer ends.
    /// </summary>
    List<GameObject> mObjList = new List<GameObject>();

    SHARE_TYPE mType;

    void OnEnable()
    {
    }
  
    void OnDisable()
    {
    }


    public override void StartLayer()
    {
        base.StartLayer();

        gameObject.SetActive(true);
        // The share button is hidden after a successful share, so showing it here allows one paid
        // share per opening.
        shareBtn.SetActive(true);

        Singleton<AudioManager>.Instance.PlaySFX("change");
    }

    public override void EndLayer()
    {
        base.EndLayer();

        ShareChrInit();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 코디 공유
    /// </summary>
    public void SetShareChr(CHARACTERS _chr,  string _itemName, string _ment, ITEM_TYPE _type = ITEM_TYPE.EQUIP)
    {
        // The model goes on layer 10 with its children, at the per-character offset from
        // GetSharePos, and the solo effect is moved to the same spot.
        GameObject _obj = Singleton<CharacterManager>.Instance.CreateCharacter(_chr);
        _obj.GetComponent<Character>().FaceAnimOnOff(false);
        NGUITools.SetChildLayer(_obj.transform, 10);
        _obj.transform.parent = pivot;
        _obj.transform.localPosition = GetSharePos(_chr);
        _obj.transform.localScale = Vector3.one;
        soloEffect.transform.localPosition = _obj.transform.localPosition;

        mObjList.Add(_obj);

        mItemName = _itemName;

        itemNameLabel.text = string.Format("{0}\n{1}", _itemName, Localization.Get("Text_329")); // 의상
        mentLabel.text = _ment;

        // EQUIP counts as a single item and shows +60; any other item type counts as a set and
        // shows +300. These labels are literal text, while OnShareSuccess pays from the Strings
        // constants.
        if (object.Equals(_type, ITEM_TYPE.EQUIP))
        {
            mType = SHARE_TYPE.SINGLE;
            shareReward.text = "+60";
        }
        else
        {
            mType = SHARE_TYPE.SET;
            shareReward.text = "+300";
        }

        coupleEffect.SetActive(false);
        soloEffect.SetActive(true);
    }

    public void SetCoupleShare(CHARACTERS _manChr, string _itemName, string _ment)
    {
        // The heroine always takes couplePivot[0] and the partner couplePivot[1]. HAEJIN and HAYAN
        // are shifted left by 65 and 84 units; other characters stay at the pivot's origin.
        CHARACTERS[] _chr = new CHARACTERS[2] { CHARACTERS.HEROINE, _manChr};
        for (int i = 0; i < _chr.Length; i++)
        {
            GameObject _obj = Singleton<CharacterManager>.Instance.CreateCharacter(_chr[i]);
            _obj.GetComponent<Character>().FaceAnimOnOff(false);
            NGUITools.SetChildLayer(_obj.transform, 10);
            _obj.transform.parent = couplePivot[i];
            _obj.transform.localPosition = Vector3.zero;
            _obj.transform.localScale = Vector3.one;
            if( _chr[i].Equals(CHARACTERS.HAEJIN))
            {
                _obj.transform.localPosition = new Vector3(-65, 0, 0);
            }
            else if (_chr[i].Equals(CHARACTERS.HAYAN))
            {
                _obj.transform.localPosition = new Vector3(-84, 0, 0);
            }

            mObjList.Add(_obj);
        }

        mItemName = _itemName;

        itemNameLabel.text = string.Format("{0}\n{1}", _itemName, Localization.Get("Text_329")); // 의상
        mentLabel.text = _ment;
        mType = SHARE_TYPE.COUPLE;
        // A couple share shows +60 and is paid the same constant as a single item.
        shareReward.text = "+60";


        coupleEffect.SetActive(true);
        soloEffect.SetActive(false);
    }

    void ShareChrInit()
    {
        // Walks backwards so that removing an entry never shifts one not yet visited; the list
        // ends empty.
        for (int i = mObjList.Count - 1; i >= 0 ; i--)
        {
            Destroy(mObjList[i]);
            mObjList.Remove(mObjList[i]);
        }
    }
    
    public void OnShare()
    {
        // The screenshot is taken when the button is pressed, so it captures the card as it looks
        // on screen at that moment.
        Texture2D shot = screenShot.takeScreenShotTexture();
        string text = string.Format(Localization.Get("Text_6"), "https://play.google.com/store/apps/details?id=com.example.app");
        SharePlugin.Share(text, shot, OnShareSuccess);
    }

    void OnShareActiveObj(bool _isActive)
    {
    }

    void OnShareSuccess(bool _isSuccess)
    {
        // A share reported as failed pays nothing and leaves the share button up for another try.
        if (!_isSuccess)
            return;

        int reward = 0;

        switch(mType)
        {
            case SHARE_TYPE.SINGLE:
                // int.Parse throws if the constant is not a plain integer.
                reward = int.Parse(Strings.CLOSET_SHARE_REWARD);
                break;
            case SHARE_TYPE.SET:
                reward = int.Parse(Strings.SET_SHARE_REWARD);
                break;
            case SHARE_TYPE.COUPLE:
                reward = int.Parse(Strings.CLOSET_SHARE_REWARD);
                break;
        }

        Singleton<UserInfoManager>.Instance.userStar = reward;
        PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_10"), reward), true, true, 1.5f);

        // Hiding the button stops a second paid share until the layer starts again.
        shareBtn.SetActive(false);

        Singleton<CloudManager>.Instance.DataSave();
    }

    Vector3 GetSharePos(CHARACTERS _chr)
    {
        Vector3 _vec = Vector3.zero;
        
        // Any character not listed here stays at the pivot's origin.
        switch(_chr)
        {
            case CHARACTERS.HEROINE:
                _vec = Vector3.zero;
                break;
            case CHARACTERS.WOOBIN:
                _vec = Vector3.zero;
                break;
            case CHARACTERS.HAEJIN:
                _vec = new Vector3(-130, 0, 0);
                break;
            case CHARACTERS.DOWON:
                _vec = new Vector3(-100, 0, 0);
                break;
            case CHARACTERS.TAEHEE:
                _vec = new Vector3(-125, 0, 0);
                break;
            case CHARACTERS.PARANG:
                _vec = new Vector3(-100, 0, 0);
                break;
        }

        return _vec;
    }


    public void OnClose()
    {
        EndLayer();

        Singleton<AudioManager>.Instance.PlaySFX("button");
    }
}
