// Stand-in for FlurryManager, the analytics plugin's C# side: logs the connection and records and logs the events, sending nothing.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryManager
{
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
        Debug.Log("FlurryManager: connected with key " + apiKey);
    }

    public static void logEvent(string eventName)
    {
        loggedEvents.Add(eventName);
        Debug.Log("FlurryManager: event " + eventName);
    }
}
