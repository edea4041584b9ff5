/*
 * Calls a named Java method on the current Unity Android activity, with either no arguments or a
 * single string argument.
 */
using UnityEngine;

public class AndroidPlugin : object {

	
	public static string ANDROID_UMENG_EVENT_FUNCTION = "onUMengEvent";
	
	public static void CallAndroidFunction(string functionName, string functionParams)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		
		// A null argument selects the zero-argument call, so the Java method must exist with that
		// exact signature.
		if(functionParams == null) {
			jo.Call(functionName);
		}else {
			jo.Call(functionName, functionParams);
		}
	}
}
