/*
 * One attendance reward slot. Set switches its box sprite and check mark by day state, and
 * RewardDirect plays its animation. OnReward raises the attend-reward and attend-save events, then
 * grants either a star count or a random draw item and saves through CloudManager.
 */
using UnityEngine;
using SA.Common.Pattern;

public class AttendanceReward : MonoBehaviour
{
    public enum TYPE
    {
        PAST,
        TODAY,
        FUTURE
    }

    public enum REWARD_TYPE
    {
        STAR,
        DRAWITEM
    }

    public REWARD_TYPE rewardType;

    [Header("보상 관련")]
    public string drawItemType;
    public string rewardCount;

    [Header("컨트롤 필요한 것들")]
    public UISprite bg;
    public BoxCollider2D btnCollider;
    public GameObject checkBg;
    public Animation attendanceAnim;

    bool mIsStarReward = true;
    string mReward = string.Empty;

    /// <summary>
    /// Every state disables the button collider; the states differ only in the box sprite and in
    /// whether the past-day check mark shows.
    /// </summary>
    public void Set(TYPE _type)
    {
        switch(_type)
        {
        case TYPE.PAST:
            bg.spriteName = "21_btn_item_box";
            btnCollider.enabled = false;
            checkBg.SetActive(true);
            break;
        case TYPE.TODAY:
            bg.spriteName = "21_btn_item_box_open";
            btnCollider.enabled = false;
            checkBg.SetActive(false);
            break;
        case TYPE.FUTURE:
            bg.spriteName = "21_btn_item_box";
            btnCollider.enabled = false;
            checkBg.SetActive(false);
            break;
        }
    }

    public void RewardDirect()
    {
        attendanceAnim.Play();
    }

    /// <summary>
    /// rewardCount and drawItemType go through int.Parse, so non-numeric inspector text throws
    /// here. A draw reward falls back to the star count when the draw manager returns no item.
    /// Otherwise the item is granted, and if that completes its set, the set's reward is inserted
    /// as an SNS message.
    /// </summary>
    void Reward()
    {
        int _countReward = int.Parse(rewardCount);

        switch(rewardType)
        {
        case REWARD_TYPE.STAR:
            Singleton<UserInfoManager>.Instance.userStar = _countReward;
            mIsStarReward = true;
            mReward = rewardCount;
            break;
        case REWARD_TYPE.DRAWITEM:
            DrawSetType _drawSetType = (DrawSetType)(int.Parse(drawItemType));
            DrawItem _item = Singleton<DrawManager>.Instance.GetDrawItemRandomNum(_drawSetType);

            if(object.Equals(_item, null))
            {
                Singleton<UserInfoManager>.Instance.userStar = _countReward;
                mIsStarReward = true;
                mReward = rewardCount;
            } else
            {
                Singleton<UserInfoManager>.Instance.PossessItem(_item.itemNum);
                mIsStarReward = false;
                mReward = _item.name;

                DrawSet _set = Singleton<DrawManager>.Instance.GetDrawSet((DrawSetType)(_item.setType));

                if(Singleton<DrawManager>.Instance.IsSetComplete((DrawSetType)(_set.setType)))
                    Singleton<UserInfoManager>.Instance.InsertSNSMessageData(_set.reward);
            }
            break;
        }
    }

    /// <summary>
    /// The events fire before Reward runs, so their listeners (the layer swap and the attendance
    /// date save) act first. The cloud save comes last so it runs after the reward has been
    /// applied.
    /// </summary>
    public void OnReward()
    {
        if (!object.Equals(Singleton<EventManager>.Instance.OnAttendReward, null))
            Singleton<EventManager>.Instance.OnAttendReward(this);

        if (!object.Equals(Singleton<EventManager>.Instance.OnAttendSave, null))
            Singleton<EventManager>.Instance.OnAttendSave();

        Reward();
        Singleton<CloudManager>.Instance.DataSave();
    }

    void RewardAlert()
    {
        if (mIsStarReward)
            PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_86"), mReward), true, true);
        else
            PopupManager.Instance.CallAlert(string.Empty, string.Format(Localization.Get("Text_87"), mReward), true, true);
    }
}
