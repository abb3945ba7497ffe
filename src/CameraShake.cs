/*
 * While enabled, each frame removes the previous random offset from camTransform and adds a new
 * one up to amount, until duration runs out and it switches itself off; enabling it again restarts
 * the timer.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public Transform camTransform;
	public float duration = 0.5f;
	public float amount = 0.5f;
	float timeLeft;
	Vector3 offset;

	void OnEnable () {
		timeLeft = duration;
	}

	void Update () {
		camTransform.localPosition -= offset;
		offset = Vector3.zero;
		if (timeLeft <= 0) {
			enabled = false;
			return;
		}
		offset = Random.insideUnitSphere * amount;
		camTransform.localPosition += offset;
		timeLeft -= Time.deltaTime;
	}
}
