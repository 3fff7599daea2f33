/*
 * Forwards Facebook login, logout, user info, invite and post requests to a Java bridge object.
 * The bridge is created once and cached in AndroidInstance. Every public method calls Instantiate
 * first, so callers need no separate setup step. Each request tag is passed through unchanged to
 * the Java side.
 */
using UnityEngine;

public class AndroidFacebook
{
	private static AndroidJavaObject AndroidInstance = null; // singleton instance
	
	/// <summary>
	/// Only the first call's appKey reaches getInstance. Later calls find the cached object and
	/// ignore whatever key they are given.
	/// </summary>
	private static void Instantiate(string appKey)
	{
		if (AndroidInstance == null)
		{
			using (AndroidJavaClass fbClass = new AndroidJavaClass("com.gartatix.plugins.social.facebook.FacebookUnityBridge"))
			{
				AndroidInstance = fbClass.CallStatic<AndroidJavaObject>("getInstance", appKey);
			}
		}		
	}
	
	public static bool IsLoggedIn(string appKey)
	{
		Instantiate(appKey);
        // isLoggedIn is invoked as a static Java method through the instance, as logout is below.
        // The other calls use instance methods.
        bool result = AndroidInstance.CallStatic<bool>("isLoggedIn");
        Debug.LogWarning("---------------------- is logged in? " + result);
		return result;
	}

    public static void Login(string requestTag, string appKey)
    {
        Instantiate(appKey);
        AndroidInstance.Call("login", requestTag);
    }
	
	public static void GetUserInfo(string requestTag, string appKey)
	{
		Instantiate(appKey);
        AndroidInstance.Call("getUserInfo", requestTag);
	}

    public static void Logout(string appKey)
    {
        Instantiate(appKey);
        AndroidInstance.CallStatic("logout");
    }

	public static void Invite(string requestTag, string message, string appKey)
	{
        Instantiate(appKey);
        Debug.LogWarning("---------------------invite: " + message);
		AndroidInstance.Call("inviteFriends", requestTag, message);
	}
	
	public static void Post(string requestTag, string message, string name, string caption, string description, string link, string picture, string appKey)
	{		
        Instantiate(appKey);
        AndroidInstance.Call("post", requestTag, message, name, caption, description, link, picture);
	}
}
