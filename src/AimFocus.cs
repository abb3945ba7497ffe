/*
 * Resizes the object tagged "AimFocus" by how far this transform's local rotation has moved since
 * the last recorded rotation: small moves let it shrink slowly to 0.009 over 2 seconds, large
 * moves cancel any tween and grow it to 0.035 in 0.5 seconds. Update starts CheckForMove every
 * frame, and the tweening flag, cleared by reSetAim, keeps a shrink from restarting mid-tween.
 */
using UnityEngine;
using System.Collections;

public class AimFocus : MonoBehaviour {

	Vector3 prevPos,prevPosGlobe;
	GameObject FocusAim;
	bool tweening;
	void Awake()
	{
		FocusAim = GameObject.FindGameObjectWithTag("AimFocus");
	}

	void OnEnable()
	{
		FocusAim = GameObject.FindGameObjectWithTag("AimFocus");
	}
	// Use this for initialization
	void Start () {
		prevPos = transform.localRotation.eulerAngles;
		prevPosGlobe = transform.rotation.eulerAngles;
	}

	IEnumerator CheckForMove()
	{
		if(FocusAim != null)
		{
			// Distance is taken between raw Euler triples, so a wrap from 359 to 1 degrees counts
			// as a 358-degree move.
			if(Vector3.Distance(prevPos, transform.localRotation.eulerAngles)<= 5)
			{
				if(!tweening)
				{
					prevPos = transform.localRotation.eulerAngles;
					prevPosGlobe = transform.rotation.eulerAngles;
					tweening = true;
					LeanTween.scaleX(FocusAim,0.009f,2f);
					LeanTween.scaleY(FocusAim,0.009f,2f).setOnComplete(reSetAim);
				}
			}
		}
		if(FocusAim != null)
		{
			if(Vector3.Distance(prevPos, transform.localRotation.eulerAngles)> 5)
			{
				prevPosGlobe = transform.rotation.eulerAngles;
				prevPos = transform.localRotation.eulerAngles;
				tweening = true;
				LeanTween.cancel(FocusAim);
				LeanTween.scaleX(FocusAim,0.035f,0.5f);
				LeanTween.scaleY(FocusAim,0.035f,0.5f).setOnComplete(reSetAim);
			}
		}
		yield return new WaitForSeconds (0.2f);
	}

	void reSetAim()
	{
		tweening = false;
	}

	// Update is called once per frame
	void Update () {
		StartCoroutine (CheckForMove ());
	}
}
