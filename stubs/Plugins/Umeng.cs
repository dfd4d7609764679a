// Stand-in for the Umeng analytics SDK (an analytics service: a plain stand-in): it prints that
// analytics started, with the key and channel.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        static bool logEnabled = true;

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Engine.Output.WriteLine("[analytics] started with key " + appKey + ", channel " + channelId);
        }

        public static void SetLogEnabled(bool value) { logEnabled = value; }
    }
}
