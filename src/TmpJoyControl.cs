/*
 * Switches a tank between single and double joystick control. Start applies the current mode, and
 * each click flips it and applies the new one. The mode is static, so every instance shares it and
 * it outlasts scene loads.
 */
using UnityEngine;

public class TmpJoyControl : MonoBehaviour {

	public GameObject tank;
	public GameObject SingleJoystick;
	public GameObject DoubleJoystick;

	private static bool isSingleJoystick = true;

	// Use this for initialization
	void Start () {
		if (isSingleJoystick) {
			//set SingleJoystick active
			if (tank != null) {
				tank.GetComponent<DoubleJoyStickController> ().enabled = false;
			}
			NGUITools.SetActive (DoubleJoystick, false);

			if (tank != null) {
				tank.GetComponent<SingleJoyStickController> ().enabled = true;
			}
			NGUITools.SetActive (SingleJoystick, true);
		} else {

			//set DoubleJoystick active
			if (tank != null) {
				tank.GetComponent<SingleJoyStickController> ().enabled = false;
			}
			NGUITools.SetActive (SingleJoystick, false);

			if (tank != null) {
				tank.GetComponent<DoubleJoyStickController> ().enabled = true;
			}
			NGUITools.SetActive (DoubleJoystick, true);
		}
	}

	/// <summary>
	/// The mode flips before it is applied, so the first click after a fresh start moves from
	/// single to double.
	/// </summary>
	void OnClick(){
		if (isSingleJoystick) {
			isSingleJoystick = false;
		} else {
			isSingleJoystick = true;
		}

		if (isSingleJoystick) {
			//set SingleJoystick active
			if (tank != null) {
				tank.GetComponent<SingleJoyStickController> ().enabled = true;
			}
			NGUITools.SetActive (SingleJoystick, true);

			if (tank != null) {
				tank.GetComponent<DoubleJoyStickController> ().enabled = false;
			}
			NGUITools.SetActive (DoubleJoystick, false);
		} else {
			//set DoubleJoystick active
			if (tank != null) {
				tank.GetComponent<SingleJoyStickController> ().enabled = false;
			}
			NGUITools.SetActive (SingleJoystick, false);

			if (tank != null) {
				tank.GetComponent<DoubleJoyStickController> ().enabled = true;
			}
			NGUITools.SetActive (DoubleJoystick, true);
		}

	}


}
