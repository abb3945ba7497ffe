/*
 * Raises the static OnTankEncounter event with this object's id whenever a collider tagged
 * PlayerTank enters its trigger.
 */
using UnityEngine;

public class Tank3DEncounter : MonoBehaviour {

	public static event System.Action<int> OnTankEncounter = delegate {};
	public int id;

	void OnTriggerEnter (Collider other) {
		if (other.CompareTag("PlayerTank"))
			OnTankEncounter(id);
	}
}
