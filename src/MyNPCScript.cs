using UnityEngine;

			 
public class MyNPCScript : MonoBehaviour {
	private NavMeshAgent  agent;

	// Use this for initialization
	void Start () {
		agent = this.GetComponent<NavMeshAgent> ();
	}

	// Update is called once per frame
	void Update () {


		if (Input.GetMouseButtonDown (0)) {
			
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;

			// Only hits within 300 units move the agent; a click on empty space is ignored.
			if (Physics.Raycast (ray,  out hit, 300 )) {
				Debug.Log(hit.point);
				agent.SetDestination(hit.point);
			}
		}
	}
}
