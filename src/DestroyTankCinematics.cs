/*
 * Wrecks a tank for a cutscene after a delay. destroyTank starts a coroutine that waits
 * destroyAfterTime seconds, removes the AIController child and navigation agent, and tints the
 * listed renderers with deadColor. It then knocks the gun and turret off with physics and spawns
 * smoke. hideBody, called from AirCraftExplosion, separately hides body and cannon.
 */
using UnityEngine;
using System.Collections;

public class DestroyTankCinematics: MonoBehaviour {
	
	public Renderer[] toBlackenOnDeath;
	public Color deadColor;
	
	public GameObject gun, turret;
	
	public Vector3 forceVectorGun, forceVectorTurret;
	
	public GameObject SmokeEffect;

	public GameObject body, cannon;

	public float destroyAfterTime;
	private GameObject smoke;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void destroyTank()
	{
		StartCoroutine("destroyTankCoroutine");
		
	}
	
	public IEnumerator destroyTankCoroutine(){
		yield return new WaitForSeconds(destroyAfterTime);
		
		Destroy(transform.FindChild("AIController").gameObject);
		
		NavMeshAgent agent =GetComponent<NavMeshAgent>();
        Destroy(agent);
        agent.speed = 0;
		
		for(int i=0;i<toBlackenOnDeath.Length;i++)
		{
			// Renderer.materials returns per-renderer material instances, so the tint does not
			// change shared materials.
			for(int j=0;j<toBlackenOnDeath[i].materials.Length;j++)
			{
				toBlackenOnDeath[i].materials[j].color=deadColor;
			}
		}

		int MinX = -10, MaxX = 10;

		int MinZ = -10, MaxZ = 10;
		
		
		// The Rigidbody check keeps a part that already has physics from getting a second impulse.
		if(gun!=null && gun.GetComponent<Rigidbody>() == null)
		{
			gun.AddComponent<Rigidbody>();
			gun.AddComponent<BoxCollider>();
			
			// X and Z are random integers from -10 up to 9, while Y keeps the inspector value.
			forceVectorGun.Set(Random.Range(MinX,MaxX),forceVectorGun.y,Random.Range(MinZ,MaxZ));
			
			gun.rigidbody.AddForce(forceVectorGun, ForceMode.Impulse);
		}
		
		if(turret!=null && turret.GetComponent<Rigidbody>() == null)
		{
			turret.AddComponent<Rigidbody>();
			turret.AddComponent<BoxCollider>();
			
			forceVectorTurret.Set(Random.Range(MinX,MaxX),forceVectorTurret.y,Random.Range(MinZ,MaxZ));
			
			turret.rigidbody.AddForce(forceVectorTurret, ForceMode.Impulse);
		}
		
	    smoke = (GameObject)Instantiate(SmokeEffect, transform.position,transform.rotation);
		
	}
	public void hideBody()
	{
		body.SetActive(false);
		cannon.SetActive(false);
	}
}
