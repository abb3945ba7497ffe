/*
 * Plays the end-of-match win or fail title animation. Start hides whichever title is active and
 * takes that as the outcome. AnimateWinFail then hides the gameplay tutorial, waits 0.5 seconds on
 * a win or 2.5 on a fail, and shrinks the title from six times scale to normal. It also enables
 * the title's CameraShake on the main camera and slides the bars apart. Only a win plays the title
 * sound and sends this spark sliding and pulsing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VictorySparkAnim : MonoBehaviour {

	public GameObject TopBar, BottomBar;
	public GameObject WinTitle, FailTitle;

	private bool won;
	private bool rotate=true;
	private float rotationThreshold=-100;

	// Use this for initialization
	void Start () {
	
		// A win requires WinTitle to be active in the scene at start; any other state is treated
		// as a fail.
		if(WinTitle.activeInHierarchy)
		{
			won = true;
			WinTitle.SetActive(false);
		}
		else
		{
			won = false;
			FailTitle.SetActive(false);
		}

		StartCoroutine(AnimateWinFail());
	}

	IEnumerator AnimateWinFail()
	{
		//On win, some "tutorial helper popups" stay on; hide them here
		GameObject go = GameObject.Find("GameplayTutorial");
		if (go != null && go.activeSelf) {
			go.SetActive (false);
			}
		if (won) {
			yield return new WaitForSeconds (0.5f);
		} else {
			yield return new WaitForSeconds (2.5f);
		}
		if (won) {
			// The 0.005-second tweens set the hidden title's starting tilt and scale almost at
			// once, before it is shown.
			LeanTween.rotateZ (WinTitle, 20.8f, 0.005f);
			LeanTween.scale (WinTitle, Vector3.one * 6f, 0.005f);
			StartCoroutine (AnimateBars ());
			yield return new WaitForSeconds (0.5f);
			WinTitle.SetActive (true);
			LeanTween.rotateZ (WinTitle, 0, 0.5f);
			LeanTween.scale (WinTitle, Vector3.one, 0.5f).setOnComplete (() => {
				WinTitle.GetComponent<CameraShake> ().camTransform = GameObject.FindGameObjectWithTag ("MainCamera").transform;
				WinTitle.GetComponent<CameraShake> ().enabled = true;
				Invoke ("playSound", 0.0f);
			});
			StartCoroutine (AnimateSpark ());
		} else if (!won) {
			LeanTween.scale (FailTitle, Vector3.one * 6f, 0.005f);
			yield return new WaitForSeconds (0.5f);
			FailTitle.SetActive (true);
			LeanTween.scale (FailTitle, Vector3.one, 0.5f).setOnComplete (() => {
				FailTitle.GetComponent<CameraShake> ().camTransform = GameObject.FindGameObjectWithTag ("MainCamera").transform;
				FailTitle.GetComponent<CameraShake> ().enabled = true;
			});
			StartCoroutine (AnimateBars ());
			yield return new WaitForSeconds (0.2f);
		}
	}
	void playSound()
	{
		WinTitle.GetComponent<AudioSource>().PlayOneShot(WinTitle.GetComponent<AudioSource>().clip ); 
	}

	IEnumerator AnimateBars()
	{
		yield return new WaitForSeconds(0.3f);
		if (TopBar) {
			// TopBar slides 600 units left and BottomBar 600 units right, each over 2 seconds; the
			// bottom bar starts 0.5 seconds later when TopBar exists.
			LeanTween.moveLocalX (TopBar, TopBar.transform.localPosition.x - 600f, 2).setEase (LeanTweenType.easeInOutExpo);
			yield return new WaitForSeconds (0.5f);
		}
		if (BottomBar) {
			LeanTween.moveLocalX (BottomBar, BottomBar.transform.localPosition.x + 600f, 2).setEase (LeanTweenType.easeInOutExpo);
		}	
		yield return new WaitForSeconds(0.5f);
		
	}

	IEnumerator AnimateSpark()
	{
		LeanTween.moveLocalX(gameObject, gameObject.transform.localPosition.x - 700f, 3).setEase(LeanTweenType.easeInOutExpo);
		LeanTween.scale (gameObject, Vector3.one * 0.5f, 1.5f).setLoopPingPong ();

		yield return new WaitForSeconds(2f);
		rotate = true;
	}

	void Update () {
		if (rotate) {
			// rotate starts true, so the spark spins at 300 degrees per second about Z from the
			// first frame.
			transform.Rotate (0, 0, -300 * Time.deltaTime);
		}
	}
}
