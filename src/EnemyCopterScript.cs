using UnityEngine;

public class EnemyCopterScript : MonoBehaviour {

	/// <summary>
	/// Clearing isCheck makes the helicopter's CopterDestroyed explode and break it up.
	/// </summary>
	public void playDeathAnimation () {
		GetComponentInParent<CopterDestroyed>().isCheck = false;
	}
}
