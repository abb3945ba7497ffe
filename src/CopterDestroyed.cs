/*
 * Breaks a helicopter apart once its public isCheck flag is cleared. The next Update spawns one
 * explosion and gives the parts Rigidbody and BoxCollider components so they fall. The last entry
 * is handled separately.
 */
using UnityEngine;
public class CopterDestroyed: MonoBehaviour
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
			GameObject.Instantiate(explosionParticle, transform.position, transform.rotation);
			destory();
		}
	}
	public void destory()
	{
		
		// Stops before the last index, and skips parts that already have a Rigidbody.
		for (int i=0; i<parts.Length-1; i++) {
			if (parts [i] != null) {
				if (parts [i].GetComponent<Rigidbody> () == null) {
					parts [i].AddComponent<Rigidbody> ();
					parts [i].GetComponent<Rigidbody> ().useGravity = true;
					parts [i].AddComponent<BoxCollider> ();
				}
			}
		}
	
		//calling heli propellerAddRIgidBOdy
		parts[parts.Length-1].AddComponent<Rigidbody>();
		parts [parts.Length - 1].GetComponent<Rigidbody> ().useGravity = true;
		parts [parts.Length - 1].AddComponent<BoxCollider> ();
		// The last part gets a second BoxCollider 0.01 seconds later, through addCollider.
		Invoke("addCollider",0.01f);
	}
	private void addCollider()
	{
		Debug.LogError("created");
			parts[parts.Length-1].AddComponent<BoxCollider>();
	}
}
