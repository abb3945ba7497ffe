// Stand-in for the GameAnalytics SDK: the service is not reachable, so design events are kept in a list.
using System.Collections.Generic;

namespace GameAnalyticsSDK {
	public static class GameAnalytics {
		public static readonly List<string> designEvents = new List<string>();

		public static void NewDesignEvent (string eventName) {
			designEvents.Add(eventName);
		}
	}
}
