/*
 * Destroys its own object once the particle system stops playing, or once no camera renders it any
 * longer.
 */
using UnityEngine;

public class DestroyFinishedParticles : MonoBehaviour
{
	private ParticleSystem thisParticleSystem;

	private void Start()
	{
		thisParticleSystem = GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		if (!thisParticleSystem.isPlaying)
		{
			Destroy(gameObject);
		}
	}

	private void OnBecameInvisible()
	{
		Destroy(gameObject);
	}
}
