/*
 * Forwards Twitter login, logout and post requests to a Java bridge object. The bridge is built
 * once from the consumer key, consumer secret and a fixed callback URL. Every method ensures the
 * bridge exists first, so only the first call's credentials are ever used.
 */
using UnityEngine;

public class AndroidTwitter
{
    /// <summary>
    /// Passed to getInstance along with the credentials when the bridge is created.
    /// </summary>
    private const string URL_CALLBACK = "oauth://gravwell";
	private static AndroidJavaObject AndroidInstance = null; // singleton instance

    private static void Instantiate(string consumerKey, string consumerSecret)
    {
        if (AndroidInstance == null)
        {
            using (AndroidJavaClass twClass = new AndroidJavaClass("com.gartatix.plugins.social.twitter.TwitterUnityBridge"))
            {
                AndroidInstance = twClass.CallStatic<AndroidJavaObject>("getInstance", consumerKey, consumerSecret, URL_CALLBACK);
            }
        }
    }

	public static void Login(string requestTag, string consumerKey, string consumerSecret)
	{
        Instantiate(consumerKey, consumerSecret);

        Debug.LogWarning("---------------------------login twitter");
        AndroidInstance.Call("login", requestTag);
	}

    public static void Logout(string consumerKey, string consumerSecret)
    {
        Instantiate(consumerKey, consumerSecret);

        AndroidInstance.Call("logout");
    }

	public static void Post(string requestTag, string status, string consumerKey, string consumerSecret)
	{
        Instantiate(consumerKey, consumerSecret);

		AndroidInstance.Call("post", requestTag, status);
    }	
}
