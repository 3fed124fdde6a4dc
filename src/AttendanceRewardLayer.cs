/*
 * Popup that shows the chosen reward slot for three seconds, then closes itself and asks the time
 * event manager to check events.
 */
using UnityEngine;
using System.Collections;

public class AttendanceRewardLayer : BCLayer
{
    public Transform rewardPivot;

    public override void StartLayer()
    {
        base.StartLayer();
        gameObject.SetActive(true);
        StartCoroutine("Close");
        Singleton<AudioManager>.Instance.PlaySFX("popup");
    }

    public override void EndLayer()
    {
        base.EndLayer();
        gameObject.SetActive(false);
        SA.Common.Pattern.Singleton<TimeEventManager>.Instance.CheckEvent();
    }

    /// <summary>
    /// Reparents the slot under rewardPivot at its local origin and rewinds its animation to frame
    /// zero, so it appears in its starting pose.
    /// </summary>
    public void Set(AttendanceReward _reward)
    {
        _reward.transform.parent = rewardPivot;
        _reward.transform.localPosition = Vector3.zero;

        //애니메이션 관련 초기화
        _reward.bg.spriteName = "21_btn_item_box";
        _reward.btnCollider.enabled = false;
        _reward.attendanceAnim.Stop();
        _reward.attendanceAnim.clip.SampleAnimation(_reward.gameObject, 0);
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(3f);

        EndLayer();
    }
}
