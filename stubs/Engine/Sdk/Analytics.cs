// Stand-in for the Umeng and AppsFlyer analytics SDKs and the MobLink invitation SDK: events are printed as "[event] ...".
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace Umeng
{
    public class Analytics
    {
        internal static string Attrs(Dictionary<string, string> d)
        {
            return d == null ? "{}" : "{" + string.Join(",", d.Select(kv => kv.Key + "=" + kv.Value)) + "}";
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Out.Print("event", "umeng start channel=" + channelId); }
        public static void SetLogEnabled(bool value) { }
        public static void Event(string eventId) { Out.Print("event", eventId); }
        public static void Event(string eventId, string label) { Out.Print("event", eventId + " " + label); }
        public static void Event(string eventId, Dictionary<string, string> attributes) { Out.Print("event", eventId + " " + Attrs(attributes)); }
        public static void PageBegin(string pageName) { Out.Print("event", "page-begin " + pageName); }
        public static void PageEnd(string pageName) { Out.Print("event", "page-end " + pageName); }
    }

    public class GA : Analytics
    {
        public static void ProfileSignIn(string userId) { Out.Print("event", "umeng sign-in " + userId); }
    }
}

/// <summary>The legacy static AppsFlyer plug-in; the key setters are silent, init and events print.</summary>
public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { }
    public static void setIsDebug(bool debug) { }
    public static void setAppID(string appId) { }
    public static void init(string devKey, string callbackObject) { Out.Print("event", "appsflyer init"); }
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Out.Print("event", "appsflyer " + eventName + " " + Umeng.Analytics.Attrs(eventValues));
    }
}

namespace com.moblink.unity3d
{
    /// <summary>No invitation link opened the app, so the inviter is empty (never null).</summary>
    public class MobLink
    {
        public static string invitor = "";
    }
}

// Namespaces the game imports without using any of their types; each needs one type to exist in metadata.
namespace KiiCorp.Cloud.Storage { internal static class StandInMarker { } }
namespace Common { internal static class StandInMarker { } }
namespace BD { internal static class StandInMarker { } }
