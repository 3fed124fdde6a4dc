/*
 * Applies per-clip playback speeds from the inspector list to the sibling Animation component
 * once, when Start runs.
 */
using UnityEngine;

public class AnimSpeedCtr : MonoBehaviour 
{
	[System.Serializable]
	public class AnimSpeed
	{
		public string animName;
		public float animSpeed = 1.0f;
	}

	public AnimSpeed[] animSpeeds;

	Animation mAnim;

	void Start () 
	{
		mAnim = GetComponent<Animation>();
		for(int k = 0; k < animSpeeds.Length; k++)
		{
			mAnim[animSpeeds[k].animName].speed = animSpeeds[k].animSpeed;
		}
	}
}
