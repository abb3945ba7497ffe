/*
 * Carries this object from a source pose to the main camera's pose. Start places it on
 * sourcePosObj. After startAfter seconds, iTween moves and rotates it with the chosen ease over
 * MovementTime.
 */
using UnityEngine;
public class KillshotBackmoveCamera : MonoBehaviour
{
		
	public GameObject sourcePosObj;
	private GameObject DesPosObj;

	public float startAfter = 1f;
	public float MovementTime = 1f;
	public iTween.EaseType ease = iTween.EaseType.easeInBack;

	void Start()
	{
		this.gameObject.transform.position = sourcePosObj.transform.position;
		this.gameObject.transform.rotation = sourcePosObj.transform.rotation;
		DesPosObj = GameObject.FindGameObjectWithTag("MainCamera");
		// Without a MainCamera-tagged object, the movement is never scheduled and the object stays
		// at the source pose.
		if (DesPosObj != null) {
			Invoke("startMovement", startAfter);
		}
	}
	
	void startMovement()
	{
		iTween.MoveTo(gameObject,iTween.Hash(
			"position",DesPosObj.transform.localPosition,
			"time", MovementTime,
			"easetype",ease));
		
		iTween.RotateTo(gameObject, iTween.Hash(
			"rotation", DesPosObj.transform.localEulerAngles,
			"time", MovementTime, 
			"easetype", ease));
	}
	
	void HideAfter()
	{
		gameObject.SetActive(false);
		Debug.LogError("KillshotBackmoveCamera = inactive");
	}
	// Update is called once per frame
	void Update()
	{

	}
}
