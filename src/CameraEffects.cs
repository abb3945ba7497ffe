/*
 * Toggles the camera between two fields of view, mirroring the state into ZoomTutorial and
 * OnZoomChanged, and runs short random shakes of it at three strengths; Awake must run first,
 * since every method uses the cached camera.
 */
using UnityEngine;
using System.Collections;

public class CameraEffects : MonoBehaviour {

	/// <summary>
	/// Starts with an empty handler, so raising it with no listeners does not throw.
	/// </summary>
	public static event System.Action<bool> OnZoomChanged = delegate {};

	public bool isZoomed;
	public float normalFieldOfView = 60;
	public float zoomedFieldOfView = 25;
	public float shakeTime = 0.2f;
	public float hitShakeAmount = 0.5f;
	public float fireShakeAmount = 0.25f;
	public float gunShakeAmount = 0.08f;
	Camera cam;

	void Awake () {
		cam = GetComponentInChildren<Camera>();
	}

	public void changeZoom () {
		isZoomed = !isZoomed;
		cam.fieldOfView = isZoomed ? zoomedFieldOfView : normalFieldOfView;
		ZoomTutorial.zoomed = isZoomed;
		OnZoomChanged(isZoomed);
	}

	public void Zoom_Tutorial () {
		changeZoom();
		ZoomTutorial.isZoom = true;
	}

	public void hitShakeCamera () {
		StartCoroutine(Shake(hitShakeAmount));
	}

	public void fireShakeCamera () {
		StartCoroutine(Shake(fireShakeAmount));
	}

	public void fireShakeCameraForGun () {
		StartCoroutine(Shake(gunShakeAmount));
	}

	// Shakes the camera within the followed rig; each offset is taken off again.
	IEnumerator Shake (float amount) {
		// At 60 frames a second the default 0.2 seconds gives about 12 frames of shake.
		for (float t = 0; t < shakeTime; t += Time.deltaTime) {
			Vector3 offset = Random.insideUnitSphere * amount;
			cam.transform.localPosition += offset;
			yield return null;
			cam.transform.localPosition -= offset;
		}
	}
}
