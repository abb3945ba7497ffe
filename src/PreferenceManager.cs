/*
 * Reads saved settings from PlayerPrefs, with defaults when a key is missing: no cleared level,
 * sound on, gun 1, stability 100, zoom 3, damage 10, capacity 0. The per-tank keys end in the
 * index, so tank 2's damage is stored under "AirGunDamage2".
 */
using UnityEngine;

public class PreferenceManager {

	public static int getClearedLevel () {
		return PlayerPrefs.GetInt("ClearedLevel", 0);
	}

	public static int getAirStrikeTutorialPlayed () {
		return PlayerPrefs.GetInt("AirStrikeTutorialPlayed", 0);
	}

	public static bool getSoundStatus () {
		// Any stored value other than 1 counts as sound off.
		return PlayerPrefs.GetInt("Sound", 1) == 1;
	}

	public static int getSelectedGun () {
		return PlayerPrefs.GetInt("SelectedGun", 1);
	}

	// Per-tank stats: stability is health, zoom the rocket reload time, capacity extra torque.
	public static float getAirGunStability (int i) {
		return PlayerPrefs.GetFloat("AirGunStability" + i, 100);
	}

	public static float getAirGunZoom (int i) {
		return PlayerPrefs.GetFloat("AirGunZoom" + i, 3);
	}

	public static float getAirGunDamage (int i) {
		return PlayerPrefs.GetFloat("AirGunDamage" + i, 10);
	}

	public static float getAirGunCapacity (int i) {
		return PlayerPrefs.GetFloat("AirGunCapacity" + i, 0);
	}
}
