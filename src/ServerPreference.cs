/*
 * Keeps XP, gold and cash as integers in PlayerPrefs; each Add reads the current value, 0 when
 * unset, and writes back the sum, so a negative amount subtracts.
 */
using UnityEngine;

public static class ServerPreference {

	public static void AddXP (int amount) {
		PlayerPrefs.SetInt("XP", GetXP() + amount);
	}

	public static void AddGold (int amount) {
		PlayerPrefs.SetInt("Gold", GetGold() + amount);
	}

	public static void AddCash (int amount) {
		PlayerPrefs.SetInt("Cash", GetCash() + amount);
	}

	public static int GetXP () {
		return PlayerPrefs.GetInt("XP", 0);
	}

	public static int GetGold () {
		return PlayerPrefs.GetInt("Gold", 0);
	}

	public static int GetCash () {
		return PlayerPrefs.GetInt("Cash", 0);
	}
}
