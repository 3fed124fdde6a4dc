/*
 * Cycles a UISprite through spriteNames on a coroutine, forward and, if isReverse is set, back
 * again, pausing after a set number of round trips.
 */
using System.Collections;
using UnityEngine;
public class SpriteAnim : MonoBehaviour
{
	private UISprite mSprite;
	public string[] spriteNames;
	public float animDuration = 1f;
	public int loopCycle = 1;
	public float cycleTime = 5f;
	public bool isLoop = true;
	public bool isReverse = true;
	private void Start()
	{
		this.mSprite = base.GetComponent<UISprite>();
		if (this.mSprite != null)
		{
			base.StartCoroutine("Anim");
		}
	}
	/// <summary>
	/// On the first enable Start has not run yet and mSprite is null, so only Start begins the
	/// coroutine; later enables restart it here.
	/// </summary>
	private void OnEnable()
	{
		if (this.mSprite != null)
		{
			base.StartCoroutine("Anim");
		}
	}
	private void OnDisable()
	{
		if (this.mSprite != null)
		{
			base.StopCoroutine("Anim");
		}
	}
	private IEnumerator Anim()
	{
		int _cycleCount = 0;
		while (this.isLoop)
		{
			// The counter only grows when isReverse is set; with loopCycle 1 it pauses for
			// cycleTime after two round trips.
			if (_cycleCount > this.loopCycle)
			{
				yield return new WaitForSeconds(this.cycleTime);
				_cycleCount = 0;
			}
			for (int i = 0; i < this.spriteNames.Length; i++)
			{
				yield return new WaitForSeconds(this.animDuration);
				this.mSprite.spriteName = this.spriteNames[i];
			}
			if (this.isReverse)
			{
				for (int i = this.spriteNames.Length - 1; i >= 0; i--)
				{
					yield return new WaitForSeconds(this.animDuration);
					this.mSprite.spriteName = this.spriteNames[i];
				}
				_cycleCount++;
			}
		}
		yield break;
	}
}
