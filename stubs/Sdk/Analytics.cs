// Stand-in for the analytics SDK (GameAnalyticsSDK): prints each event.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public class GA_Resource
	{
		public enum GAResourceFlowType { GAResourceFlowTypeSource, GAResourceFlowTypeSink }
	}

	public class GA_Progression
	{
		public enum GAProgressionStatus { GAProgressionStatusStart, GAProgressionStatusComplete, GAProgressionStatusFail }
	}

	public static class GameAnalytics
	{
		/// <summary>
		/// These calls only print to the log, while the GameAnalytics SDK records each event and
		/// sends it to its service.
		/// </summary>
		public static void NewDesignEvent (string eventName) { Debug.Log ("Analytics: " + eventName); }
		public static void NewDesignEvent (string eventName, float eventValue) { Debug.Log ("Analytics: " + eventName + " = " + eventValue); }

		public static void NewResourceEvent (GA_Resource.GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Debug.Log ("Analytics: " + flowType + " " + amount + " " + currency + " (" + itemType + ":" + itemId + ")");
		}

		public static void NewProgressionEvent (GA_Progression.GAProgressionStatus status, string progression01, string progression02, string progression03)
		{
			Debug.Log ("Analytics: " + status + " " + progression01 + ":" + progression02 + ":" + progression03);
		}

		public static void NewProgressionEvent (GA_Progression.GAProgressionStatus status, string progression01, string progression02, string progression03, int score)
		{
			Debug.Log ("Analytics: " + status + " " + progression01 + ":" + progression02 + ":" + progression03 + " score " + score);
		}
	}
}
