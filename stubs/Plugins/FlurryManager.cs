// Stand-in for FlurryManager, the analytics plugin's C# side: records and logs the connection and events, sending nothing.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryManager
{
    /// <summary>The key of the last connection, null before any.</summary>
    public static string apiKey;
    static List<string> mEvents;

    /// <summary>The events logged since the start, in order.</summary>
    public static List<string> loggedEvents
    {
        get
        {
            if (mEvents == null) mEvents = new List<string>();
            return mEvents;
        }
    }

    public static void FlurryConnect(string apiKey)
    {
        FlurryManager.apiKey = apiKey;
        Debug.Log("FlurryManager: connected with key " + apiKey);
    }

    public static void logEvent(string eventName)
    {
        loggedEvents.Add(eventName);
        Debug.Log("FlurryManager: event " + eventName);
    }
}
