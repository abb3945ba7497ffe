/*
 * Flies a jet straight at a target ship and sets off that ship's explosion effects. Start turns
 * the jet toward the target and plays engine audio, delayed 6 seconds in cinematics. Update moves
 * it forward at 100 units per second and, once it is within 100 units, schedules destoryObj. That
 * call passes the target's health controller and Damage to every AirCraftExplosion under the
 * target and schedules the jet's removal ten seconds later.
 */
using UnityEngine;

public class AirStrikeJet : MonoBehaviour {
	GameObject[] Ships;
	GameObject player;
	public GameObject targetShip;
	private float speed = 100;
	private float distanceThreshold = 100;
	private float AircraftDamage=40f;
	private AirCraftExplosion[] StrikeEffect;
	public bool isCinematics;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag("PlayerTank");
		if(!isCinematics)
		{
			GetComponent<AudioSource>().Play ();
		}
		else
		{
			Invoke("PlayJetSound",6f);
		}
		if(!PreferenceManager.getSoundStatus())
		{
			GetComponent<AudioSource>().enabled = false;
		}

		StrikeEffect = targetShip.GetComponentsInChildren<AirCraftExplosion> ();
		// Uses the jet's own height for the look point, so the turn is only about the vertical
		// axis.
		transform.LookAt (new Vector3 (targetShip.transform.position.x, transform.position.y, targetShip.transform.position.z));
	}
	
	void PlayJetSound()
	{
		GetComponent<AudioSource>().Play ();
	}
	// Update is called once per frame
	void Update () {
		if (targetShip) {
			transform.Translate (Vector3.forward * speed * Time.deltaTime, Space.Self);
			float distance = Vector3.Distance (transform.position, targetShip.transform.position);
			if (distance <= distanceThreshold) {
				Invoke ("destoryObj", 1f);
			}
		}
	}

	void destoryObj()
	{
		foreach(AirCraftExplosion AC in StrikeEffect)
		{
			
			AC.activateExplosion (targetShip.GetComponent<HealthController>(),Damage);
			Invoke("disableAircraft",10f);
		}
	}

	public void disableAircraft()
	{
		Destroy (this.gameObject);
	}

	public float Damage {
		get {
			return this.AircraftDamage;
		}
		set {
			AircraftDamage = value;
		}
	}
	
}
