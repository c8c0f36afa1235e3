// Stand-in for the Umeng analytics SDK: each call writes one log line and does nothing else; called members only.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        static void Write(string line) { Debug.Log("[Umeng] " + line); }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Write("StartWithAppKeyAndChannelId " + appKey + " " + channelId); }

        public static void SetLogEnabled(bool value) { Write("SetLogEnabled " + value); }

        public static void Event(string eventId) { Write("Event " + eventId); }

        public static void onResume() { Write("onResume"); }

        public static void onPause() { Write("onPause"); }

        public static void onKillProcess() { Write("onKillProcess"); }
    }
}
