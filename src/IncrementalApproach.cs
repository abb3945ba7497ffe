/*
 * Advances the tutorial by writing a step number to Constants.tutorialIncremental when a
 * PlayerTank-tagged object enters this trigger. The number depends on this object's tag or name.
 */
using UnityEngine;

public class IncrementalApproach : MonoBehaviour{

	public GameObject turret;
	// Use this for initialization
	void Start () {
	
	}
	


	void OnTriggerEnter(Collider other)
	{
		// The branches are tested in order, so the first matching tag or name decides the step.
		if(this.gameObject.tag == "Step0" && other.tag == "PlayerTank")
		{
			Constants.tutorialIncremental = 1;

		}
		else if(this.gameObject.name == "ForwardAgain" && other.tag == "PlayerTank")
		{
			Constants.tutorialIncremental = 2;
		}
		else if(this.gameObject.tag == "Step1" && other.tag == "PlayerTank")
		{
			Constants.tutorialIncremental = 3;
		}
		else if(this.gameObject.name == "SecondTrigger" && other.tag == "PlayerTank")
		{
			Constants.tutorialIncremental = 6;
		}
	}







	// Update is called once per frame
	void Update () 
	{
	
	}
}
