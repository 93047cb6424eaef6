// Stand-in for the engine's cloud analytics (UnityEngine.Cloud.Analytics.UnityAnalytics): logs what it is sent.
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string projectId)
		{
			Debug.Log("Analytics: started");
		}

		public static void CustomEvent(string eventName, IDictionary<string, object> eventData)
		{
			string text = "";
			foreach (KeyValuePair<string, object> kv in eventData)
			{
				text += " " + kv.Key + "=" + kv.Value;
			}
			Debug.Log("Analytics: " + eventName + text);
		}
	}
}
