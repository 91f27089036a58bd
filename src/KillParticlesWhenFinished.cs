/*
 * Destroys its own object once the attached particle system has stopped playing.
 */
using UnityEngine;

class KillParticlesWhenFinished : MonoBehaviour 
{
	void Update()
	{
		if (!particleSystem.isPlaying)
			Destroy (this.gameObject);
	}
}
