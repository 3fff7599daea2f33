/*
 * On an iOS player, OpenWindow passes a fixed more-apps URL to the native _moreAppsOpenLink call;
 * on every other platform it does nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MoreApps : MonoBehaviour
{
	private const string LISTENER_GAMEOBJECT_NAME = "MoreAppsListener";
	#region Native Interfacing
	// for iOS
	[DllImport("__Internal")]
	private static extern void _moreAppsOpenLink(string url);
	#endregion
	
	private const string MORE_APPS_URL = "http://appinfo.example/en";
	public static void OpenWindow()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_moreAppsOpenLink(MORE_APPS_URL);
		}
	}
}
