using UnityEngine;

public class TankParticleEffectsController : MonoBehaviour
{
    public ParticleSystem _ParticleSystem;
    // Use this for initialization
    void Start()
    {
        _ParticleSystem.Stop();
    }

    void HealthControllerDeathHook(){
	}

	/// <summary>
	/// Start stops the particles, so they first play when this hit hook runs.
	/// </summary>
	void HealthControllerHitHook(){
		_ParticleSystem.Play();
	}

    // Update is called once per frame
    void Update()
    {

    }
}
