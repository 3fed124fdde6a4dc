/*
 * Shows a rating prompt with a character model on it. The model is built on each start and
 * destroyed on each end. OnReview records that the player saw the prompt, opens the store page and
 * closes the layer, while OnClose only closes it.
 */
using UnityEngine;

public class ReviewLayer : BCLayer 
{
    [HeaderAttribute("캐릭터 피봇")]
    public Transform chrPivot;

    public override void StartLayer()
    {
        base.StartLayer();

        // Set runs every time the layer starts, creating a new character each time; EndLayer
        // destroys it.
        Set();

        gameObject.SetActive(true);
    }

    public override void EndLayer()
    {
        base.EndLayer();

        // Removes every child under the pivot, which includes the model that Set created.
        for (int i = chrPivot.childCount - 1; i >= 0; i--)
            Destroy(chrPivot.GetChild(i).gameObject);
        gameObject.SetActive(false);
    }

    public void Set()
    {
        SetCharacter();
    }

    void SetCharacter()
    {
        // The model has face animation off, is placed with its children on layer 5, and sits at
        // the pivot's origin at 85% scale.
        GameObject _obj = Singleton<CharacterManager>.Instance.CreateCharacter(CHARACTERS.HAYAN);
        _obj.GetComponent<Character>().FaceAnimOnOff(false);
        NGUITools.SetChildLayer(_obj.transform, 5);
        _obj.transform.parent = chrPivot;
        _obj.transform.localPosition = Vector3.zero;
        _obj.transform.localScale = Vector3.one * 0.85f;
    }

    public void OnReview()
    {
        // The flag is set before the page opens, so it is recorded even if the player leaves the
        // page at once.
        Singleton<UserInfoManager>.Instance.sawReview = true;
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
        EndLayer();

        Singleton<AudioManager>.Instance.PlaySFX("button");
    }

    public void OnClose()
    {
        EndLayer();

        Singleton<AudioManager>.Instance.PlaySFX("button");
    }
}
