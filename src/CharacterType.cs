/*
 * Tags a GameObject with a character value that other scripts read through GetComponent.
 */
using UnityEngine;

public class CharacterType : MonoBehaviour
{
	public CHARACTERS chr;

	public CharacterType()
	{
	}
}
