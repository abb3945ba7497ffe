/*
 * Forwards a design event name to the GameAnalytics SDK.
 */
using UnityEngine;

public class GAManager {

	public static void LogDesignEvent (string eventName) {
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent(eventName);
	}
}
