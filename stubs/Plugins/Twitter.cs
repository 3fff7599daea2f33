// Stand-in for Twitter, the social login plugin's C# side: logs each login result by request tag.
using UnityEngine;

public static class Twitter
{
    public static void Unlock(string requestTag, bool success, string message)
    {
        Debug.Log("Twitter: " + requestTag + (success ? " succeeded" : " failed") + (string.IsNullOrEmpty(message) ? "" : ": " + message));
    }
}
