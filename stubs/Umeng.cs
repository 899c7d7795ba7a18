// Stand-in for the Umeng analytics SDK (Umeng), which is not rebuilt here: each call logs what it
// records.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
	public class Analytics
	{
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Debug.Log("[Umeng] started, channel " + channelId);

		public static void Event(string eventId) => Debug.Log("[Umeng] event " + eventId);

		public static void Event(string eventId, string label) => Debug.Log("[Umeng] event " + eventId + " label " + label);

		public static void Event(string eventId, Dictionary<string, string> attributes, int value) => Debug.Log("[Umeng] event " + eventId + " value " + value);
	}

	public class GA : Analytics
	{
		public static void FailLevel(string level) => Debug.Log("[Umeng] level " + level + " failed");
	}
}
