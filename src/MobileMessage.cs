/*
 * Fills one chat bubble. For any character other than the heroine, SetMessage also sets the photo
 * and name. It then re-applies the widget anchors so the bubble follows the new text. GetPhotoName
 * maps each listed character to a fixed sprite name.
 */
using UnityEngine;

public class MobileMessage : MonoBehaviour
{
    public int          defaultHeight;

    public UIWidget     entireBox;
    public UISprite     talkBox;
    public UISprite     photo;
    public UILabel      nameLabel;
    public UILabel      messageLabel;
    
    public void SetMessage(CHARACTERS _chr, string _name, string _message)
    {
        // Heroine bubbles keep their photo and name as they are; only the message text changes.
        if (_chr.Equals(CHARACTERS.HEROINE))
        {
            // 본인
        }
        else
        {
            // 상대
            photo.spriteName = GetPhotoName(_chr);
            nameLabel.text = _name;
        }

        messageLabel.text = _message;
        // The anchors are recomputed after the label text changes, so the surrounding box matches
        // the new content.
        entireBox.ResetAndUpdateAnchors();
    }

    string GetPhotoName(CHARACTERS _chr)
    {
        string photoName = string.Empty;

        switch (_chr)
        {
            case CHARACTERS.HEROINE:
                // 지표면 사용하지 않음
                photoName = "10_c_0";
                break;
            case CHARACTERS.WOOBIN:
                photoName = "10_c_1";
                break;
            case CHARACTERS.HAEJIN:
                photoName = "10_c_2";
                break;
            case CHARACTERS.DOWON:
                photoName = "10_c_3";
                break;
            case CHARACTERS.TAEHEE:
                photoName = "10_c_4";
                break;
            case CHARACTERS.PARANG:
                photoName = "10_c_5";
                break;
        }

        // Any character outside the switch gets an empty sprite name.
        return photoName;
    }
}
