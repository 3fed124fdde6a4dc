/*
 * Sets the title sprite, its size and the title position for the TW language, or the EN sprite
 * with AnimatedSize enabled for any other language.
 */
using UnityEngine;
public class TitleScript : MonoBehaviour
{
	public Transform spTitle;
	public UISprite spBox;
	public AnimatedSize AnimatedSize;
	private void Start()
	{
		if (BaseScene.LANGUAGE_TYPE == "TW")
		{
			this.AnimatedSize.enabled = false;
			this.spBox.spriteName = "title_2_TW";
			this.spBox.width = 74;
			this.spBox.height = 78;
			this.spTitle.localPosition = new Vector2(0f, 27f);
		}
		else
		{
			this.AnimatedSize.enabled = true;
			this.spBox.spriteName = "title_2_EN";
			this.spBox.height = 38;
			this.spTitle.localPosition = new Vector2(0f, 0f);
		}
	}
}
