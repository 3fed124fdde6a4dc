/*
 * On every enable, shows a localized text and replays the label's intro animation.
 */
using UnityEngine;

public class FlowerText : MonoBehaviour {
	
	public UILabel Label_Text;

	void OnEnable () {
		Label_Text.text = Localization.Get("Text_69");

		Label_Text.gameObject.GetComponent<Animation>().Play("TextAni_in");
	}
}
