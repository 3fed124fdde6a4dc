/*
 * Lists the selectable characters and starts an episode for one of them. StartWithData runs Init
 * as a coroutine for the character stored in UserInfoManager.attackMan. Init centers the list on
 * that character and enables only its button. OnEpisodeStart saves the chosen character and pushes
 * CoverScene with its data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ManSelectScene : BCScene
{
    public UICenterOnChild center;
    public Transform listParent;

    private List<Transform> mTransList = new List<Transform>();

    private void Start()
    {
        BaseScene.Instance.ShowTopBar(false);
        BaseScene.Instance.topSocial.SetActive(true);
        BaseScene.Instance.BottomActive(true, false);
        BaseScene.Instance.ChangeTopUI(BaseScene.TOP_UI_STATE.FREE_CHARGE);
        Singleton<AudioManager>.Instance.PlayBGM("bgm_ch");
    }

    /// <summary>
    /// Each child of listParent must have AcrylicInfo and UIButton. The list is appended to, never
    /// cleared, so indexes match children only on the first run.
    /// </summary>
    private IEnumerator Init(CHARACTERS _chr)
    {
        for (int i = 0; i < listParent.childCount; i++)
        {
            mTransList.Add(listParent.GetChild(i));
            if (mTransList[i].GetComponent<AcrylicInfo>().chr.Equals(_chr))
            {
                center.CenterOn(mTransList[i]);
                mTransList[i].GetComponent<UIButton>().enabled = true;
            }
            else mTransList[i].GetComponent<UIButton>().enabled = false;
        }
        // Yields once so the method can run as a coroutine.
        yield return null;
    }
    
    public override void StartWithData(Dictionary<string, object> datas)
    {
        base.StartWithData(datas);
        StartCoroutine(Init(Singleton<UserInfoManager>.Instance.attackMan));
    }

    /// <summary>
    /// The data keys "chr", "dayPartLine" and "isReplay" are what CoverScene receives; isReplay is
    /// always false here.
    /// </summary>
    public void OnEpisodeStart(CHARACTERS _chr)
    {
        Singleton<UserInfoManager>.Instance.attackMan = _chr;
        Dictionary<string, object> datas = new Dictionary<string, object>();
        datas.Add("chr", _chr);
        datas.Add("dayPartLine", Singleton<UserInfoManager>.Instance.GetDayPartLine(_chr));
        datas.Add("isReplay", false);
        BCSceneManager.Instance.Action(BCSceneManager.ACTION.ACTION_PUSH, "CoverScene", datas);
    }
}
