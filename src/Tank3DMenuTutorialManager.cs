/*
 * Reports the tutorial level track as the currently selected level in Constants.
 */
using UnityEngine;

public class Tank3DMenuTutorialManager {

	public static int GetTutorialLevelTrack () {
		return Constants.Selected_Level;
	}
}
