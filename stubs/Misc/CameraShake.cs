// Stand-in for the CameraShake script: while enabled, shakes its transform for `shake` seconds of game time, then puts it back and disables itself.
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	const float AMOUNT = 0.05f;
	static readonly System.Random sRandom = new System.Random();

	public float shake;
	bool mShaking;
	Vector3 mOrigin;

	void Update()
	{
		if (!mShaking)
		{
			mOrigin = transform.localPosition;
			mShaking = true;
		}
		if (shake > 0f)
		{
			transform.localPosition = new Vector3(mOrigin.x + Offset(), mOrigin.y + Offset(), mOrigin.z);
			shake -= Time.deltaTime;
			return;
		}
		transform.localPosition = mOrigin;
		shake = 0f;
		mShaking = false;
		enabled = false;
	}

	static float Offset()
	{
		return (float)(sRandom.NextDouble() * 2 - 1) * AMOUNT;
	}
}
