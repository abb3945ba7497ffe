/*
 * Sets up the player's tank as a mission scene loads. Awake logs the mission start, activates one
 * tank from the array and loads its stored stats onto it and the HUD; Start then enables the
 * matching joystick controller and UI, relying on the tank Awake chose.
 */
using UnityEngine;

public class PlayerAttributesLoader : MonoBehaviour {

	public GameObject[] tanks;
	public GameObject SingleJoystick;
	public GameObject DoubleJoystick;
	GameObject tank;
	private static bool isSingleJoystick = true;

	void Awake(){
		GAManager.LogDesignEvent ("Mission"+ Tank3DMenuTutorialManager.GetTutorialLevelTrack().ToString());
		GAManager.LogDesignEvent ("Mission"+ Tank3DMenuTutorialManager.GetTutorialLevelTrack().ToString()+":Start");

		// The selected gun number is 1-based and tanks is 0-based, so selection 3 picks tanks[2];
		// a promo retry overrides it with the discounted weapon's id.
		int tankIndex = PreferenceManager.getSelectedGun () - 1;
		if (Constants.retryWithPromoTank && Constants.discountedWeaponInfo != null) {
			tankIndex = Constants.discountedWeaponInfo.id - 1;
		}

		tank = tanks [tankIndex];
		tank.SetActive (true);

		tank.GetComponent<HealthController> ().health = PreferenceManager.getAirGunStability (tankIndex);
		// The stored value becomes the fire button's reload period, which tempEvent.Update divides
		// elapsed time by.
		GameObject.Find ("HUDCamera").GetComponent<tempEvent> ().rateOfFire = PreferenceManager.getAirGunZoom (tankIndex);
		tank.GetComponent<HealthController> ().damage = PreferenceManager.getAirGunDamage (tankIndex);
		tank.GetComponent<TankController> ().forwardTorque += PreferenceManager.getAirGunCapacity (tankIndex);
	}

	// Use this for initialization
	void Start () {
		if (isSingleJoystick) {
			//set SingleJoystick active
			tank.GetComponent<DoubleJoyStickController> ().enabled = false;
			NGUITools.SetActive (DoubleJoystick, false);

			tank.GetComponent<SingleJoyStickController> ().enabled = true;
			NGUITools.SetActive (SingleJoystick, true);
		} else {

			//set DoubleJoystick active
			tank.GetComponent<SingleJoyStickController> ().enabled = false;
			NGUITools.SetActive (SingleJoystick, false);

			tank.GetComponent<DoubleJoyStickController> ().enabled = true;
			NGUITools.SetActive (DoubleJoystick, true);
		}
	}
}
