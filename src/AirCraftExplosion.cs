using UnityEngine;

public class AirCraftExplosion : MonoBehaviour {
	public GameObject explosionPrefab;
	private bool demaged;
	public DestroyTankCinematics objDestroyTankCinematics;
	private HealthController hc;
	private float damage1;
	// Use this for initialization
	void Start () {
	}

	void Update() {

	}
	/// <summary>
	/// Only the first call takes effect; later calls are ignored until disableExplosion clears the
	/// flag and hides the effect.
	/// </summary>
	public void activateExplosion(HealthController hcEnemy,float damage)
	{
		if(gameObject!=null && !explosionPrefab.activeInHierarchy && !demaged)
		{
			demaged=true;
			hc=hcEnemy;
			damage1=damage;
			enableExplosion();
		}
	}

	public void enableExplosion() {
		explosionPrefab.SetActive (true);

		if(!hc)
		{	
			objDestroyTankCinematics.hideBody();
		}
		if (hc && (hc.health < damage1)) {
			objDestroyTankCinematics.hideBody();
		}
		if(hc)
		{
			// Damage lands one second after the flash appears.
			Invoke("Delay",1f);
		}
	}
	private void Delay()
	{
		hc.getHitWithDamage(damage1);

	}
	public void disableExplosion(){
		demaged = false;
		explosionPrefab.SetActive (false);
		Destroy (transform.root.gameObject);
	}

}
