/*
 * Calls static methods of a Java build-tools class to read the package version and to show or hide
 * a progress indicator. Each call constructs a new Java object of that class just to reach those
 * static methods.
 */
using UnityEngine;

public class AndroidUtils 
{	
	public const string TAG = "AndroidUtils";

	private static readonly string ANDROID_UTILS_CLASS = "com.gartatix.utils.BuildTools";

	public static string GetPackageVersion()
	{
        AndroidJavaObject javaObject = new AndroidJavaObject(ANDROID_UTILS_CLASS);
        return javaObject.CallStatic<string>("getPackageVersion");
	}

    public static void StartActivityIndicator(string style)
	{
        AndroidJavaObject javaObject = new AndroidJavaObject(ANDROID_UTILS_CLASS);
        javaObject.CallStatic("showProgressIndicator", style);
	}
	
	public static void StopActivityIndicator()
	{
        AndroidJavaObject javaObject = new AndroidJavaObject(ANDROID_UTILS_CLASS);
        // Stopping reuses showProgressIndicator, passing null as the style.
        javaObject.CallStatic("showProgressIndicator", null);
	}
}
