/*
 * Plays a one-shot explosion on a target and applies delayed damage. activateExplosion stores the
 * health controller and damage once, since the damaged flag blocks repeats until disableExplosion.
 * enableExplosion then hides the body when there is no controller or the hit would be lethal, and
 * Delay deals the damage one second later.
 */
using UnityEngine;

public class AirCraftExplosion : MonoBehaviour {
	public GameObject explosionPrefab;
	private bool damaged;
	public DestroyTankCinematics objDestroyTankCinematics;
	private HealthController hc;
	private float strikeDamage;
	// Use this for initialization
	void Start () {
	}

	void Update() {

	}
	public void activateExplosion(HealthController hcEnemy,float damage)
	{
		if(gameObject!=null && !explosionPrefab.activeInHierarchy && !damaged)
		{
			damaged=true;
			hc=hcEnemy;
			strikeDamage=damage;
			enableExplosion();
		}
	}

	public void enableExplosion() {
		explosionPrefab.SetActive (true);

		if(!hc)
		{	
			objDestroyTankCinematics.hideBody();
		}
		if (hc && (hc.health < strikeDamage)) {
			objDestroyTankCinematics.hideBody();
		}
		if(hc)
		{
			Invoke("Delay",1f);
		}
	}
	private void Delay()
	{
		hc.getHitWithDamage(strikeDamage);

	}
	public void disableExplosion(){
		damaged = false;
		explosionPrefab.SetActive (false);
		Destroy (transform.root.gameObject);
	}

}
