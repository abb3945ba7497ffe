/*
 * Camera tuning buttons: a click moves the shared SmoothFollow distance or height by 0.1, chosen
 * by this object's name.
 */
using UnityEngine;

public class TempCamEventList : MonoBehaviour {

	void OnClick(){
		if (gameObject.name.Equals ("decD")) {
			SmoothFollow.distance -= .1f;
		} else if (gameObject.name.Equals ("incD")) {
			SmoothFollow.distance += .1f;
		} else if (gameObject.name.Equals ("decH")) {
			SmoothFollow.localHeight -= .1f;
		} else if (gameObject.name.Equals ("incH")) {
			SmoothFollow.localHeight += .1f;
		}
	}

}
