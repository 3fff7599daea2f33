/*
 * Handles result strings sent back from the Java plugins, one public string-taking method per kind
 * of result. ParseResultMessage turns each message into key/value pairs. The request tag and
 * success flag then go to InAppPurchaseManager.Unlock or Twitter.Unlock. Purchase results also
 * drive the UI: a success runs CheckInAppResult to grant rewards and show a notice. A failure, or
 * a message that cannot be parsed, runs PlayError to show an error popup.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.Events;
using Utilities.UI;


public class AndroidListener : MonoBehaviour {
    // TAG
    private const string REQUEST_TAG = "request";
	private const string SUCCESS_TAG = "success";
	private const string MESSAGE_TAG = "message";

    public delegate void Delegate();
    /// <summary>
    /// Invoked on every successful purchase. It must be assigned beforehand, or invoking it throws
    /// a NullReferenceException.
    /// </summary>
    public Delegate inAppBuy;

	public void OnPurchaseResult(string message)
	{
        Debug.Log("---------- result: " + message);
        Dictionary<string, string> result = ParseResultMessage("OnPurchaseResult", message);
        if (result != null)
            InAppPurchaseManager.Unlock(result[REQUEST_TAG], bool.Parse(result[SUCCESS_TAG]), string.Empty);

        // A null result also lands in PlayError, so a malformed message shows the failure popup.
        // bool.Parse accepts only "true" or "false", case-insensitively, and throws on anything
        // else.
        if (result != null && bool.Parse(result[SUCCESS_TAG]))
            StartCoroutine(CheckInAppResult(result));
        else
            StartCoroutine(PlayError());
    }

    IEnumerator CheckInAppResult(Dictionary<string, string> result)
    {
        if (bool.Parse(result[SUCCESS_TAG]))
        {
            // On success the ad-removal pref is set, 10000 cash is added and shown, and inAppBuy
            // runs. Only after the 1-second wait and the success popup do skipAds and the loading
            // flag change.
            PlayerPrefs.SetInt("REMOVEADS", 1);
            PlayerData.instance.cash += 10000;
            NavigationManager.instance.SetOrbVal(PlayerData.instance.cash);
            inAppBuy();

            // show popup success
            PopupManager.instance.Hide();
            yield return new WaitForSeconds(1f);
            PopupManager.instance.Show("N O T i C E", "T R A N S A C T I O N   S U C C E S S F U L", null,
                0.25f, PopupManager.PopupType.Default, "beep 29");

            PlayerData.instance.skipAds = true;
            Game.instance.SetLoading(false);
        }
    }

    IEnumerator PlayError()
    {
        // Loading is cleared at once, before the half-second wait that precedes the error popup.
        Game.instance.SetLoading(false);
        PopupManager.instance.Hide();
        yield return new WaitForSeconds(.5f);

        PopupManager.instance.Show("E R R O R", "T R A N S A C T I O N   F A I L E D", null,
            0.25f, PopupManager.PopupType.Error, "menu wrong");
    }
	
	public void OnRestorePurchasedResult(string message)
	{
		Debug.Log("---------- result: " + message);
        Dictionary<string, string> result = ParseResultMessage("OnRestorePurchasedResult", message);
        if (result != null)
            InAppPurchaseManager.Unlock(result[REQUEST_TAG], bool.Parse(result[SUCCESS_TAG]), result[MESSAGE_TAG]);
	}

	public void OnTwitterLogin(string message)
	{
		Debug.Log("---------- result: " + message);
        Dictionary<string, string> result = ParseResultMessage("OnTwitterLogin", message);
        if (result != null)
            Twitter.Unlock(result[REQUEST_TAG], bool.Parse(result[SUCCESS_TAG]), string.Empty);
    }

	private static Dictionary<string, string> ParseResultMessage(string methodName, string message)
	{
		// For example, "request=buy1;success=true" yields {request: "buy1", success: "true"}. A
		// part without exactly one '=', such as "a=b=c" or "flag", is dropped. A repeated key
		// makes ToDictionary throw ArgumentException.
		Dictionary<string, string> param = message.Split(';').Select(part => part.Split('=')).Where(part => part.Length == 2)
			                               .ToDictionary(sp => sp[0], sp => sp[1]);

	    if (param.ContainsKey(REQUEST_TAG) && param.ContainsKey(SUCCESS_TAG))
	    {
	        return param;
	    }
	    else
	    {
	        Debug.LogError(methodName + ": Invalid result message (" + message + ")");
	        return null;    
	    }   
	}
}
