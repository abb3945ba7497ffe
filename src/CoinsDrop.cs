using UnityEngine;

/// <summary>
/// It only holds the coins audio source. Its Start and Update do no work.
/// </summary>
public class CoinsDrop : MonoBehaviour {

	public AudioSource coins;
	// Use this for initialization
	void Start () {
	 
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.activeSelf) {
		}
	}
}
