/*
 * Sets lifetime, particle cap and start size on the attached particle system, and puts back 2, 5
 * and 0.08 whenever the object is disabled.
 */
using UnityEngine;

public class ParticleItem : MonoBehaviour {
	ParticleSystem mParticle;
	
	void OnDisable()
	{
		SetSize(2, 5, 0.08f);
	}
	
	public void SetSize(float _lifeTime, int _maxParticles, float _size)
	{
		if(object.Equals(mParticle, null))
			mParticle = GetComponent<ParticleSystem>();
		
		mParticle.startLifetime = _lifeTime;
		mParticle.maxParticles = _maxParticles;
		mParticle.startSize = _size;
	}
}
