using UnityEngine;

public class cameraAnimationOnStart : MonoBehaviour {

	public GameObject go;
	public GameObject gameobject;

	// Use this for initialization
	void Start () {
		// The 3 s iTween intro move plays only while Constants.isTankAnimPlayed is false, then the
		// flag is set.
		if(!Constants.isTankAnimPlayed)
		{
			iTween.MoveTo(go.gameObject, iTween.Hash("position",gameobject.transform.localPosition, "time", 3));
			Constants.isTankAnimPlayed=true;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
