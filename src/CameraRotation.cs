/*
 * Holds one static y value shared by every user of the class; the component itself keeps no state.
 */
using UnityEngine;

public class CameraRotation : MonoBehaviour {

	public static float y;
}
