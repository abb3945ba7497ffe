/*
 * Each frame pulls this object toward the object tagged AimFocusTarget and copies that object's
 * rotation; the target is looked up again on Awake and on every enable.
 */
using UnityEngine;
using System.Collections;

public class follow : MonoBehaviour {
	private bool isCoroutineExecuting;
	public float  speed;
	public GameObject  FocusAimTarget;
	void Awake(){
		FocusAimTarget=GameObject.FindGameObjectWithTag("AimFocusTarget");
	}

	void OnEnable(){
		FocusAimTarget=GameObject.FindGameObjectWithTag("AimFocusTarget");
	}
	// Use this for initialization
	void Start () {
	}
	void Update () {
		// Here speed is the weight kept by the current position: 0 snaps to the target and 0.2
		// moves 80% of the way each frame.
		this.transform.position = Vector3.Slerp(FocusAimTarget.transform.position, this.transform.position, speed); 
		this.transform.rotation = FocusAimTarget.transform.rotation;
	}
	
	IEnumerator ExecuteAfterTime(float time)
	{
		// The guard keeps overlapping calls from stacking delays.
		if (isCoroutineExecuting) yield break;
		isCoroutineExecuting = true;
		yield return new WaitForSeconds(time);
		this.transform.position=FocusAimTarget.transform.position;
		this.transform.rotation=FocusAimTarget.transform.rotation;
		isCoroutineExecuting = false;
	}
}
