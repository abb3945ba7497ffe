using UnityEngine;

public class MoveTowardsTarget : MonoBehaviour {

	// Use this for initialization
	public GameObject Target;
	private float speed;
	NavMeshAgent agent;
	public AudioSource audios;
	void Start () {
		agent= GetComponent<NavMeshAgent>();
		// The path is set once, so later moves of Target are not followed.
		agent.SetDestination (Target.transform.position);
		transform.LookAt (Target.transform);
		Invoke("PlayTankSound",1f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void PlayTankSound()
	{
		audios.Play ();
	}

}
