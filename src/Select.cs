/*
 * One choice button. Set stores its index, text and reward and shows the text. Hint plays an on or
 * off highlight animation from the Animation component fetched in Awake.
 */
using UnityEngine;

public class Select : MonoBehaviour
{
    public enum TYPE
    {
        NORMAL,
        CASH,
    };

    public TYPE         type;
    private Animation   mAnim;

    public int          num;
    public string       ment;
    public string       reward;

    public UILabel      mentLabel;
    
    void Awake()
    {
        // mAnim is assigned in Awake, so Hint needs the object to have been awake first.
        mAnim = GetComponent<Animation>();
    }

    public void Set(int _num, string _ment, string _reward)
    {
        num = _num;
        ment = _ment;
        reward= _reward;

        mentLabel.text = _ment;
    }

    public void Hint(bool _isOn)
    {
        if (_isOn)
        {
            mAnim.Play("Select_Hint_On_Anim");
        }
        else
        {
            mAnim.Play("Select_Hint_Off_Anim");
        }
    }
}
