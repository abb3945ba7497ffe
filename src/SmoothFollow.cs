using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	public Transform target;
	public static float distance = 12;
	public static float localHeight = 4;

	void LateUpdate () {
		if (!target)
			return;
		// Behind the target along its yaw only, so its pitch and roll never move the camera.
		Quaternion yaw = Quaternion.Euler(0, target.eulerAngles.y, 0);
		transform.position = target.position - yaw * Vector3.forward * distance + Vector3.up * localHeight;
		transform.LookAt(target);
	}
}
