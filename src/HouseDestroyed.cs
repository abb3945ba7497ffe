/*
 * Collapses a house when an object whose name contains "Rocket" enters its trigger. The next
 * Update acts on the cleared flag: it spawns the optional explosion, gives each part a Rigidbody
 * of mass 10 and a BoxCollider, plays the house explosion sound and disables this object's
 * BoxCollider.
 */
using System;
using UnityEngine;
public class HouseDestroyed: MonoBehaviour
{
	public GameObject[] parts;
	public GameObject explosionParticle;
	public Vector3 forceVector;
	public bool isCheck;
	int MinX = -10; int MaxX = 10;
	int MinZ = -10; int MaxZ = 10;
	void Start()
	{
		isCheck = true;
		
		
	}
	// Update is called once per frame
	void Update()
	{
		if (isCheck == false) {
			isCheck = true;
			if (explosionParticle != null) {
				GameObject.Instantiate (explosionParticle, transform.position, transform.rotation);
			}
			destory();

		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.name.Contains("Rocket") && isCheck) {
			isCheck = false;
		}
		
	}
	public void destory()
	{
		foreach (GameObject part in parts) {
			if (part != null) {
				// Parts that already have a Rigidbody get no new components and keep their mass.
				if (part.GetComponent<Rigidbody> () == null) {
					part.AddComponent<Rigidbody> ();
					part.GetComponent<Rigidbody>().mass = 10;
					part.AddComponent<BoxCollider>();
				}
			}
		}
		GameObject.FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.houseExplosion);
		GetComponent<BoxCollider>().enabled = false;
	}
}
