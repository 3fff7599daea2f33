using System.Runtime.InteropServices;

public sealed class Facebook
{
	#region Native Interfacing
	// for iOS
	[DllImport("__Internal")]
	private static extern void _fbPost(string str,string path);
	#endregion
	
	#region Public Utility Methods
	public static void Post(string str,string path)
	{
		#if UNITY_IPHONE
		_fbPost(str,path);
		#endif
	}
	#endregion
}
