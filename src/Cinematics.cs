/*
 * Runs the opening cutscene and then hands control to gameplay. Start launches up to three jets at
 * the nearest tanks, starts each DestroyTankCinematics timer and triggers four mud spurts in
 * sequence. After 18 seconds startGameplay enables the tank camera, the first tutorial and the
 * radar, and deactivates the cinematic object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Cinematics : MonoBehaviour {
	public GameObject instantiatePoint;
	private DestroyTankCinematics[] dtc;
	public Camera cam;
	public GameObject CinematicsObject, TankCamera,Radar;
	public GameObject[] mudSpurt;
	public GameObject tutorial01;
	public GameObject[] Tanks;
	// Use this for initialization
	void Start () {
		fireAircraft();

		dtc=FindObjectsOfType<DestroyTankCinematics>();
		foreach(DestroyTankCinematics f in dtc)
		{
			
			f.destroyTank();
		}
		StartCoroutine(activateSpurt());
		Invoke("startGameplay",18f);
		
	}

	void Update ()
	{
	}
	public void fireAircraft()
	{
		float height = 40;
		GameObject go,go1,go2;
		// Tanks are copied and sorted by distance from this object, nearest first, so targets[0]
		// is the closest tank.
		List<GameObject> targets = new List<GameObject> (Tanks);
		targets.Sort(delegate(GameObject p1, GameObject p2) 
		{ 
			return (Vector3.Distance(p1.transform.position,transform.position).CompareTo(Vector3.Distance(p2.transform.position,transform.position)));  
		});
		// Each extra jet needs one more tank; with two tanks only the first two jets spawn.
		if (targets.Count > 0) {
			// Spawns 100 units back along instantiatePoint's facing and 40 units up, parents the
			// jet beside this object, and marks it as cinematic so its sound waits 6 seconds.
			go = Instantiate (Resources.Load ("Prefabs/Jet"), this.transform.position + instantiatePoint.transform.forward * -100 + Vector3.up * height, this.transform.rotation) as GameObject;
			go.GetComponent<AirStrikeJet> ().targetShip = targets [0];
			go.GetComponent<AirStrikeJet> ().Damage = 40f;
			go.transform.parent = this.gameObject.transform.parent;
			go.GetComponent<AirStrikeJet> ().isCinematics=true;


		}
		if (targets.Count > 1) {
			// The second and third jets add random offsets along the forward, up and right axes to
			// that spawn point.
			go1 = Instantiate (Resources.Load ("Prefabs/Jet"), this.transform.position + instantiatePoint.transform.forward * (-100 +UnityEngine.Random.Range(-10,-20)) + Vector3.up * (height +UnityEngine.Random.Range(10,20)) + Vector3.right* UnityEngine.Random.Range(10,20), this.transform.rotation) as GameObject;
			go1.GetComponent<AirStrikeJet> ().targetShip = targets [1];
			go1.GetComponent<AirStrikeJet> ().Damage = 40f;
			go1.transform.parent = this.gameObject.transform.parent;
			go1.GetComponent<AirStrikeJet> ().isCinematics=true;
		}
		if (targets.Count > 2) {
			go2 = Instantiate (Resources.Load ("Prefabs/Jet"), this.transform.position + instantiatePoint.transform.forward * (-100 +UnityEngine.Random.Range(-10,-20)) + Vector3.up * (height +UnityEngine.Random.Range(-10,-20)) + Vector3.right* UnityEngine.Random.Range(-10,-20), this.transform.rotation) as GameObject;
			go2.GetComponent<AirStrikeJet> ().targetShip = targets [2];
			go2.GetComponent<AirStrikeJet> ().Damage = 40f;
			go2.transform.parent = this.gameObject.transform.parent;
			go2.GetComponent<AirStrikeJet> ().isCinematics=true;
		}

	}
	IEnumerator activateSpurt()
	{
		// Spurts appear at about 7.3, 7.5, 7.6 and 7.9 seconds after Start; mudSpurt needs at
		// least four entries.
		yield return new WaitForSeconds(7.3f);
		mudSpurt[0].SetActive(true);
		yield return new WaitForSeconds(0.2f);
		mudSpurt[1].SetActive(true);
		yield return new WaitForSeconds(0.1f);
		mudSpurt[2].SetActive(true);
		yield return new WaitForSeconds(0.3f);
		mudSpurt[3].SetActive(true);
	}

	public void startGameplay()
	{
		TankCamera.GetComponent<Camera>().enabled=true;
		tutorial01.SetActive(true);
		CinematicsObject.SetActive(false);
		Radar.GetComponent<Radar>().enabled=true;

	}
}
