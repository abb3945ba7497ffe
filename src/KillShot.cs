/*
 * Plays a slow-motion kill shot. It hides the HUD and tutorial objects, sets
 * Constants.KillShotActive and slows time. It then tweens this object toward the EnemyTank-tagged
 * object over 3.2 seconds, ramps time back to normal, and waits until the object arrives.
 */
using System.Collections;
using UnityEngine;
public class KillShot : MonoBehaviour
{
	public GameObject HudItems;
	public GameObject tutorial;
	// Use this for initialization
	void Start()
	{
			StartCoroutine(killShot());
		
	}
	void OnEnable()
	{
		if (HudItems != null) {
			HudItems.SetActive (false);
		}
		if (tutorial != null) {
			tutorial.SetActive (false);
		}
	}
	IEnumerator killShot()
	{
		GameObject go = GameObject.FindGameObjectWithTag ("tutorial");
		if (go != null) {
			go.SetActive (false);
		}
		Constants.KillShotActive = true;
		yield return new WaitForSeconds(.5f);
		
		Time.timeScale =0.05f;

		Vector3 pos=GameObject.FindGameObjectWithTag("EnemyTank").transform.position;
		
		yield return new WaitForSeconds(0.002f);
		
		// useEstimatedTime makes the tween advance on real time, so the reduced time scale does
		// not slow it.
		LeanTween.move(gameObject,pos,3.2f).setEase(LeanTweenType.easeInQuad).useEstimatedTime=true;
		
		Time.timeScale =0.1f;
		
		yield return new WaitForSeconds(0.002f);
		
		float stopWatch=0;
		
		float OneThirdDistance=Vector3.Distance(gameObject.transform.position,pos)/3;
		
		while(Vector3.Distance(gameObject.transform.position,pos)>OneThirdDistance)
		{
			stopWatch+=Time.deltaTime;

			yield return null;

			// Time speeds up each frame by twice the scaled frame time, until a third of the
			// starting distance remains.
			Time.timeScale +=Time.deltaTime*2;
		}
		yield return new WaitForSeconds(.1f);

		// Raises time scale by 0.24 per frame. For example, from 0.3 it reaches 0.78 after two
		// frames, and then it is set to exactly 1.
		while(Time.timeScale<0.75f)
		{
			Time.timeScale +=0.24f;
			yield return null;
		}

		
		Time.timeScale=1;
		
		while(Vector3.Distance(gameObject.transform.position,pos)>0.01f)
		{
			stopWatch+=Time.deltaTime*2;
			yield return null;
		}
	}

	// Update is called once per frame
	void Update()
	{
		gameObject.transform.Rotate(0,0,0);
	}
}
