/*
 * Popup layer for daily attendance. SetAttend marks each reward slot as past, today or future.
 * StartLayer waits for the layer's own Animation to finish, then plays today's reward animation. A
 * tap on the reward raises the attend-reward event, which swaps this layer for the reward layer
 * and hands it the tapped slot.
 */
using UnityEngine;
using System.Collections;

public class AttendanceLayer : BCLayer
{
    public AttendanceRewardLayer rewardLayer;
    public AttendanceReward[] rewards;

    AttendanceReward todayReward;

    void OnEnable()
    {
        Singleton<EventManager>.Instance.OnAttendReward += ShowReward;
    }

    void OnDisable()
    {
        Singleton<EventManager>.Instance.OnAttendReward -= ShowReward;
    }

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
        StartCoroutine("AttendanceProcess");
        Singleton<AudioManager>.Instance.PlaySFX("popup");
    }

    public override void EndLayer()
    {
        base.EndLayer();
        gameObject.SetActive(false);
    }

    IEnumerator AttendanceProcess()
    {
        Animation _anim = GetComponent<Animation>();
        while (_anim.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        todayReward.RewardDirect();
    }

    /// <summary>
    /// _day is 1-based, so for _day 3 slots 0 and 1 become PAST, slot 2 TODAY and the rest FUTURE.
    /// If _day falls outside the array, no slot is TODAY and todayReward keeps its previous value.
    /// </summary>
    public void SetAttend(int _day)
    {
        int _dayIndex = _day - 1;

        for(int i=0; i<rewards.Length; i++)
        {
            if (_dayIndex.Equals(i))
            {
                rewards[i].Set(AttendanceReward.TYPE.TODAY);
                todayReward = rewards[i];
            } else if (i < _dayIndex)
            {
                rewards[i].Set(AttendanceReward.TYPE.PAST);
            } else
            {
                rewards[i].Set(AttendanceReward.TYPE.FUTURE);
            }
        }

    }

    public void ShowReward(AttendanceReward _reward)
    {
        rewardLayer.Set(_reward);
        parentScene.AddLayer(rewardLayer);
        EndLayer();
    }

    public void OnReward()
    {
        todayReward.OnReward();
        Singleton<AudioManager>.Instance.PlaySFX("button");
    }
}
