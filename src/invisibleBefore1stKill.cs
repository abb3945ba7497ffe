using UnityEngine;

public class invisibleBefore1stKill : MonoBehaviour {
	public GameObject firstTank;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
	
		// Unity's == null is also true once firstTank is destroyed, so the mesh shows after that
		// tank dies.
		if (firstTank == null) {
		
		GetComponent<MeshRenderer>().enabled=true;
		}
	}
}
