// Stand-in for the PoolingSystem plug-in: returns objects to the pool and plays pooled effects and sounds.
using UnityEngine;

public static class PoolingSystem {
	public static void DestroyAPS (GameObject myobject) {
		myobject.SetActive(false);
	}

	public static void PlayEffect (GameObject particleEffect, int particlesAmount) {
		particleEffect.GetComponent<ParticleSystem>().Emit(particlesAmount);
	}

	public static void PlaySound (GameObject soundSource) {
		soundSource.GetComponent<AudioSource>().Play();
	}
}
