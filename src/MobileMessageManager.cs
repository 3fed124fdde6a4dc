/*
 * Runs a phone-chat screen. Init hides the table's existing children, sets the two time labels,
 * vibrates and resets the table position. Message creates the heroine or sender prefab under the
 * table, fills it, tracks it and re-lays out the table. RemoveAllMessage destroys only the tracked
 * instances; children hidden by Init stay in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class MobileMessageManager : MonoBehaviour
{
    // 프리팹
    public GameObject       meMessage;
    public GameObject       senderMessage;

    // UI
    public UITable          talkTable;
    public UILabel          mobileTimeLabel;
    public UILabel          talkTimeLabel;

    // 생성된 메시지 보관용 리스트
    List<GameObject>        mMessageList = new List<GameObject>();

    #region 모바일 메시지 초기화
    public void Init(string _mobileTime)
    {
        // 테이블 하위 메시지는 전부 비활성화
        for (int i = 0; i < talkTable.transform.childCount; i++)
        {
            // Existing children are deactivated, not destroyed, so they remain under the table but
            // take no part in its layout.
            talkTable.transform.GetChild(i).gameObject.SetActive(false);
        }

        // 모바일 메신저 시간
        mobileTimeLabel.text = _mobileTime;

        // 대화 시간
        talkTimeLabel.text = Strings.sBuilder.AppendFormat(Localization.Get("Text_52"), _mobileTime).ToString();
        
        // Handheld.Vibrate triggers the device's vibration.
        Handheld.Vibrate(); //진동

        // Returns the table to its starting local position, y = 390.
        talkTable.transform.localPosition = new Vector3(0f, 390, 0f);
    }
    #endregion

    #region 메시지 재생
    public void Message(CHARACTERS _chr, string _name, string _message)
    {
        GameObject messagePrefab = null;

        if (_chr.Equals(CHARACTERS.HEROINE))
        {
            // 본인의 메시지
            messagePrefab = Instantiate(meMessage);
        }
        else
        {
            // 상대의 메시지
            messagePrefab = Instantiate(senderMessage);
        }

        // After reparenting, the local position, rotation and scale are reset so each bubble
        // starts at the table origin at unit scale, before Reposition lays it out.
        messagePrefab.transform.parent = talkTable.transform;
        messagePrefab.transform.localPosition = Vector3.zero;
        messagePrefab.transform.localRotation = Quaternion.identity;
        messagePrefab.transform.localScale = Vector3.one;

        messagePrefab.GetComponent<MobileMessage>().SetMessage(_chr, _name, _message);

        // 리스트에 추가
        mMessageList.Add(messagePrefab);

        // 재정렬
        talkTable.Reposition();
    }
    #endregion

    #region 리스트 초기화
    public void RemoveAllMessage()
    {
        // 리스트 순환하며 파괴 
        for (int i = 0; i < mMessageList.Count; i++)
        {
            Destroy(mMessageList[i]);
        }

        // 리스트 초기화
        mMessageList.Clear();
    }
    #endregion
}
