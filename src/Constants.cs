using UnityEngine;

public class Constants {

	public class WeaponInfo {
		public int id;
	}

	public static int shotsInterval;
	public static int tutorialIncremental;
	public static bool KillShotActive;
	public static int currentCash;
	public static int currentCoin;
	public static int Selected_Level;
	public static int shotsEnemyengaged;
	public static bool istouch;
	public static bool IsTopDownAllowd = true;
	public static bool retryWithPromoTank;
	public static WeaponInfo discountedWeaponInfo;
	public static bool joystickTouched;
	public static bool isTankAnimPlayed;

	/// <summary>
	/// Breaks text at spaces into lines of at most lineLength characters; a longer word keeps a line of its own.
	/// </summary>
	public static string ResolveTextSize (string text, int lineLength = 30) {
		string result = "";
		string line = "";
		foreach (string word in text.Split(' ')) {
			if (line.Length > 0 && line.Length + 1 + word.Length > lineLength) {
				result += line + "\n";
				line = word;
			} else {
				line = line.Length > 0 ? line + " " + word : word;
			}
		}
		return result + line;
	}
}
