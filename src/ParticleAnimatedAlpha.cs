/*
 * Setting isLoop switches looping on the cached particle system; turning it on also advances the
 * system by 10 seconds of simulation.
 */
using UnityEngine;

public class ParticleAnimatedAlpha : MonoBehaviour {
	ParticleSystem mParticleSystem;
	
	void OnEnable()
	{
		mParticleSystem = GetComponent<ParticleSystem>();
	}
	
	public bool isLoop
	{
		set
		{
			if(value)
			{
				mParticleSystem.loop = true;
				mParticleSystem.Simulate(10f);
			}
			else
			{
				mParticleSystem.loop = false;
			}
		}
	}
}
