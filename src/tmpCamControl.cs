/*
 * Each frame after updates, shows SmoothFollow's height and distance rounded to one decimal, so
 * 2.46 becomes 2.5.
 */
using UnityEngine;

public class tmpCamControl : MonoBehaviour {

	public GameObject heightLabel;
	public GameObject distanceLabel;

	void LateUpdate () {
		heightLabel.GetComponent<UILabel>().text = "height: "+Mathf.Round(SmoothFollow.localHeight*10)/10.0f;
		distanceLabel.GetComponent<UILabel>().text = "dist: "+Mathf.Round(SmoothFollow.distance*10)/10.0f;
	}
}
