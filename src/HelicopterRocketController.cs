/*
 * Spawns rocket prefabs at this launcher's position and rotation, pushes them forward with a
 * constant relative force and hands them this controller's damage. fire adds a smoke effect
 * parented to the launcher. fire(Transform) also stops the rocket from colliding with
 * ignoreCollision, and fireBullets launches a slower shot with a set horizontal velocity.
 */
using UnityEngine;

public class HelicopterRocketController : MonoBehaviour {


	public GameObject smoke;
	public ConstantForce rocketConstant;
	public GameObject ignoreCollision;

	public float rocketSpeed;
	public float damage;
	public float ammoCount;

	private ConstantForce rocketPrefab;
	private HelicpoterRocketScript rocket;
	public bool OverrideDamage = false;

	// Use this for initialization
	void Start () {
		// Overrides any inspector value; fireBullets later changes it again.
		rocketSpeed = 100;
	}

	public void fire(){
		GameObject rocketSmoke = (GameObject)Instantiate(smoke, this.transform.position, this.transform.rotation);
		rocketSmoke.transform.parent = this.gameObject.transform;
		rocketPrefab = (ConstantForce)Instantiate (rocketConstant, this.transform.position, this.transform.rotation);
		rocketPrefab.relativeForce = new Vector3 (0, 0, rocketSpeed);

		rocket = rocketPrefab.gameObject.GetComponent<HelicpoterRocketScript> ();
		rocket.damage = damage;
	}

    public void fire(Transform player)
    {
        GameObject rocketSmoke = (GameObject)Instantiate(smoke, this.transform.position, this.transform.rotation);
        rocketSmoke.transform.parent = this.gameObject.transform;
        rocketPrefab = (ConstantForce)Instantiate(rocketConstant, this.transform.position, this.transform.rotation);
        rocketPrefab.relativeForce = new Vector3(0, 0, rocketSpeed);
        rocket = rocketPrefab.gameObject.GetComponent<HelicpoterRocketScript>();
        rocket.damage = damage;
        Physics.IgnoreCollision(rocketPrefab.collider, ignoreCollision.collider);
    }


    public void fireBullets(){

		Debug.Log ("Fire Bullet ");
		// This writes the field, so any later fire call on this controller also uses speed 20.
		rocketSpeed = 20;
		rocketPrefab = (ConstantForce)Instantiate (rocketConstant, this.transform.position, this.transform.rotation);
		rocketPrefab.relativeForce = new Vector3 (0, 0, rocketSpeed);

		// Converts degrees to radians using 3.14/180. A yaw of 90 gives roughly (1, 0, 0) × 20, a
		// flat velocity that ignores pitch.
		float bX = Mathf.Sin (this.transform.rotation.eulerAngles.y * 3.14f / 180.0f);
		float bZ = Mathf.Cos (this.transform.rotation.eulerAngles.y * 3.14f / 180.0f);

		rocketPrefab.rigidbody.velocity = new Vector3 (bX * rocketSpeed, 0, bZ * rocketSpeed);

		rocket = rocketPrefab.gameObject.GetComponent<HelicpoterRocketScript> ();
		rocket.damage = damage;
		Physics.IgnoreCollision (rocketPrefab.collider, ignoreCollision.collider);

	}
}
