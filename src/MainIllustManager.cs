/*
 * Sets up a title illustration made of a background sprite, a character sprite and a feather
 * sprite, placed according to a character key. RandomBackground picks the key from
 * Strings.MAIN_CHARACTER_ARRAY, and SelectBackground takes it from the caller. Both go through
 * Set, which loads the sprites from Resources and takes each position from a lookup method for
 * that key. Keys "b1" to "b5" and "n1" have their own positions. Any other key, or null, leaves
 * every piece at Vector3.zero.
 */
using System;
using UnityEngine;

public class MainIllustManager : MonoBehaviour
{
	public UI2DSprite background;

	public UI2DSprite character;

	public UI2DSprite feather;

	public string RandomBackground()
	{
		string[] mainCharacters = Strings.MAIN_CHARACTER_ARRAY;
		// The int overload of Random.Range excludes its upper bound, so num runs from 0 to
		// Length-1. With the six shown keys, each has an equal chance.
		int num = UnityEngine.Random.Range(0, mainCharacters.Length);
		this.Set(mainCharacters[num]);
		// Returns the chosen key so the caller knows which character is on screen.
		return mainCharacters[num];
	}

	public void SelectBackground(string _character)
	{
		this.Set(_character);
	}

	private void Set(string _character)
	{
		this.background.sprite2D = this.GetBackground(_character);
		// MakePixelPerfect resizes the widget to the sprite's own size. The height is set after it
		// so that the fixed 1280 is not replaced by the pixel-perfect size.
		this.background.MakePixelPerfect();
		this.background.height = 1280;
		this.background.transform.localPosition = this.GetBackgroundPos(_character);
		this.character.sprite2D = this.GetCharacter(_character);
		this.character.MakePixelPerfect();
		// The feather gets no sprite here, only a position, so its image stays as assigned on the
		// object.
		this.character.transform.localPosition = this.GetCharacterPos(_character);
		this.feather.transform.localPosition = this.GetFeatherPos(_character);
	}

	private Sprite GetBackground(string _character)
	{
		Sprite result = null;
		// "n1" is the only key with its own background; every other key, unknown ones included,
		// gets the shared intro_bg.
		if (string.Equals(_character, "n1"))
		{
			result = Resources.Load<Sprite>("Intro&Title/n1_bg");
		}
		else
		{
			result = Resources.Load<Sprite>("Intro&Title/intro_bg");
		}
		return result;
	}

	/// <summary>
	/// Only x varies. For example, "b1" puts the background at x=525 and "b2" at x=-345, while an
	/// unmatched key keeps Vector3.zero.
	/// </summary>
	private Vector3 GetBackgroundPos(string _character)
	{
		Vector3 result = Vector3.zero;
		if (_character != null)
		{
			if (!(_character == "b1"))
			{
				if (!(_character == "b2"))
				{
					if (!(_character == "b3"))
					{
						if (!(_character == "b4"))
						{
							if (!(_character == "b5"))
							{
								if (_character == "n1")
								{
									result = new Vector3(70f, 0f, 0f);
								}
							}
							else
							{
								result = new Vector3(660f, 0f, 0f);
							}
						}
						else
						{
							result = new Vector3(295f, 0f, 0f);
						}
					}
					else
					{
						result = new Vector3(-20f, 0f, 0f);
					}
				}
				else
				{
					result = new Vector3(-345f, 0f, 0f);
				}
			}
			else
			{
				result = new Vector3(525f, 0f, 0f);
			}
		}
		return result;
	}

	private Sprite GetCharacter(string _character)
	{
		// The resource path is built straight from the key, so "b3" loads "Intro&Title/b3". Each
		// key needs a sprite with exactly that name under Intro&Title.
		Sprite result = Resources.Load<Sprite>("Intro&Title/" + _character);
		return result;
	}

	/// <summary>
	/// Every "b" key sits at y=-90 with its own x, for example "b4" at (0,-90). "n1" uses
	/// (-70,-70), and an unmatched key keeps the origin.
	/// </summary>
	private Vector3 GetCharacterPos(string _character)
	{
		Vector3 result = Vector3.zero;
		if (_character != null)
		{
			if (!(_character == "b1"))
			{
				if (!(_character == "b2"))
				{
					if (!(_character == "b3"))
					{
						if (!(_character == "b4"))
						{
							if (!(_character == "b5"))
							{
								if (_character == "n1")
								{
									result = new Vector3(-70f, -70f, 0f);
								}
							}
							else
							{
								result = new Vector3(105f, -90f, 0f);
							}
						}
						else
						{
							result = new Vector3(0f, -90f, 0f);
						}
					}
					else
					{
						result = new Vector3(73f, -90f, 0f);
					}
				}
				else
				{
					result = new Vector3(-160f, -90f, 0f);
				}
			}
			else
			{
				result = new Vector3(-190f, -90f, 0f);
			}
		}
		return result;
	}

	/// <summary>
	/// "b1" explicitly gets (0,0,0), the same value an unmatched key falls back to.
	/// </summary>
	private Vector3 GetFeatherPos(string _character)
	{
		Vector3 result = Vector3.zero;
		if (_character != null)
		{
			if (!(_character == "b1"))
			{
				if (!(_character == "b2"))
				{
					if (!(_character == "b3"))
					{
						if (!(_character == "b4"))
						{
							if (!(_character == "b5"))
							{
								if (_character == "n1")
								{
									result = new Vector3(384f, 0f, 0f);
								}
							}
							else
							{
								result = new Vector3(508f, 0f, 0f);
							}
						}
						else
						{
							result = new Vector3(450f, 0f, 0f);
						}
					}
					else
					{
						result = new Vector3(-440f, 0f, 0f);
					}
				}
				else
				{
					result = new Vector3(-390f, 0f, 0f);
				}
			}
			else
			{
				result = new Vector3(0f, 0f, 0f);
			}
		}
		return result;
	}
}
