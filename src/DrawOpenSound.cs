/*
 * Exposes OnPlay, which plays the open sound effect when invoked.
 */
using UnityEngine;

public class DrawOpenSound : MonoBehaviour {
	public void OnPlay ()
	{
		Singleton<AudioManager>.Instance.PlaySFX ("open");
	}
}
