/*
 * Moves the object to the shared warning-disc height at start, then toggles its Renderer every
 * BlinkTime seconds while the object stays enabled.
 */
using UnityEngine;
using System.Collections;

public class BlinkScript : MonoBehaviour {

	public float BlinkTime;
	public static float WarningDiscHeight = -0.1f;
	// Use this for initialization
	void Start () {
	transform.position = new Vector3(transform.position.x,WarningDiscHeight,transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		StartCoroutine("StartBlinking");
	}
	
	void OnDisable() {
	} 
	
	IEnumerator StartBlinking() {
		for (;;) {
			yield return new WaitForSeconds(BlinkTime);
			GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
		}
	}


}
