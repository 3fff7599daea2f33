// Stand-in for InAppPurchaseManager, the billing plugin's C# side: records and logs each purchase result by request tag.
using System.Collections.Generic;
using UnityEngine;

public static class InAppPurchaseManager
{
    /// <summary>The last result for each request tag: true when it succeeded.</summary>
    public static Dictionary<string, bool> results = new Dictionary<string, bool>();

    public static void Unlock(string requestTag, bool success, string message)
    {
        results[requestTag] = success;
        Debug.Log("InAppPurchaseManager: " + requestTag + (success ? " succeeded" : " failed") + (string.IsNullOrEmpty(message) ? "" : ": " + message));
    }
}
