// Stand-in for the AppsFlyer Unity SDK (AppsFlyerSDK.AppsFlyer; attribution server: not rebuilt): events are written to the log instead of sent.
using System.Collections.Generic;
using System.Linq;

namespace AppsFlyerSDK
{
    public static class AppsFlyer
    {
        private static string devKey;

        public static void initSDK(string devKey, string appID)
        {
            AppsFlyer.devKey = devKey;
            UnityEngine.Debug.Log("AppsFlyer: init for app " + appID);
        }

        public static void sendEvent(string eventName, Dictionary<string, string> eventValues)
        {
            if (string.IsNullOrEmpty(devKey))
            {
                UnityEngine.Debug.LogWarning("AppsFlyer: not initialized, event dropped: " + eventName);
                return;
            }
            UnityEngine.Debug.Log("AppsFlyer event " + eventName + ": " + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
