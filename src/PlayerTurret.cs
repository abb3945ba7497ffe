/*
 * Fires volleys of guided rockets at the target of the vehicle's AntiAirFireScript, going Rounds
 * times through every rocket pod in one call. Each launch adds a smoke flash.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerTurret : MonoBehaviour 
{

    public GameObject smoke;
	public GuidedRocket RocketInstance;
    public GameObject ignoreCollision;
    public float rocketSpeed;
    public float damage;
    public float ammoCount;

    GuidedRocket rocketPrefab;
    HelicpoterRocketScript rocket;

    

    public float fireThreshold;
    public bool OverrideDamage;
    public float fireTimeDelta;

    public int FireBrustCount;

    Tank3DSoundManager soundManager;

    public GameObject[] RocketPods;
    public float Rounds;

    private AntiAirFireScript _turret;

    void Start()
    {
        var vehicle = transform.root.gameObject;

        _turret = vehicle.GetComponentInChildren<AntiAirFireScript>();
        soundManager = GameObject.Find("SoundManager").GetComponent<Tank3DSoundManager>();

        rocketSpeed = 1000.0f;
    }

    public void fire()
    {
        GameObject target = _turret.target;

        // Rounds is a float, so 2.5 gives three rounds; with three pods, that is nine rockets in
        // the same frame.
        for( var i=0; i<Rounds; i++ )
        {
            for( int j=0; j<RocketPods.Length; j++ )
            {
                LaunchRocket(RocketPods[j].transform, target);
            }
        }
    }

    void LaunchRocket( Transform rocketPod, GameObject target = null)
    {
        GameObject flash = Instantiate(smoke, transform.position, this.transform.rotation) as GameObject;
        flash.transform.parent = gameObject.transform;
        
        rocketPrefab = (GuidedRocket)Instantiate(RocketInstance, transform.position, transform.rotation);
        // Set before parenting, so this is a world position. Every rocket starts at the turret,
        // and only its rotation comes from the pod.
        rocketPrefab.transform.localPosition = this.transform.position;
        rocketPrefab.transform.parent = this.transform;
        rocketPrefab.transform.localRotation = rocketPod.localRotation;
        
        
        rocketPrefab.damage = damage;
        rocketPrefab.target = target; 


        // Stops the new rocket from colliding with the ignoreCollision object's collider while
        // that collider is enabled.
        if (ignoreCollision.collider && ignoreCollision.collider.enabled)
        {
            Physics.IgnoreCollision(rocketPrefab.collider, ignoreCollision.collider);
        }
    }
}
