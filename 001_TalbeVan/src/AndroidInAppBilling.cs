/*
 * Forwards in-app purchase and restore requests to a Java billing bridge. Each call carries a
 * request tag and a public key. The bridge is fetched through getInstance on first use of the
 * AndroidInstance getter and reused for all later calls.
 */
using UnityEngine;
using System;

public class AndroidInAppBilling
{
	public const string TAG = "AndroidInApp";

    private static AndroidJavaObject AndroidObject = null; // singleton instance

    private static AndroidJavaObject AndroidInstance
    {
        get
        {
            if (AndroidObject == null)
            {
                using (AndroidJavaClass javaClass = new AndroidJavaClass("com.gartatix.plugins.store.IabUnityBridge"))
                {
                    AndroidObject = javaClass.CallStatic<AndroidJavaObject>("getInstance");
                }
            }

            return AndroidObject;
        }
    }

    public static void PurchaseItem(string requestTag, string productId, bool isConsumable, string publicKey)
	{
        // Product ids are lowercased before sending, so "Coins_Pack" becomes "coins_pack". Restore
        // does not lowercase the ids it checks.
        productId = productId.ToLower();
        Debug.Log("---------------purchase now: " + productId);
		AndroidInstance.Call("purchaseItem", requestTag, productId, isConsumable, publicKey);
	}

	public static void RestorePurchasedItems(string requestTag, string[] checkProductIds, string publicKey)
	{
        // A null checkProductIds array throws here, before the Java call is made.
        Debug.Log("---------------restore now: " + checkProductIds + " #" + checkProductIds.Length);
        AndroidInstance.Call("getPurchasedItems", requestTag, checkProductIds, publicKey);
	}

}
