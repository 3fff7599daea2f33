// Stand-in for InAppPurchaseManager, the billing plugin's C# side: logs each purchase result by request tag.
using UnityEngine;

public static class InAppPurchaseManager
{
    public static void Unlock(string requestTag, bool success, string message)
    {
        Debug.Log("InAppPurchaseManager: " + requestTag + (success ? " succeeded" : " failed") + (string.IsNullOrEmpty(message) ? "" : ": " + message));
    }
}
