/*
 * Answers whether the app runs on a TV, working it out once and keeping the result in static
 * flags. On first use, isTV triggers checkForTV. That call asks Android's UI mode service through
 * JNI for the current mode type and compares it with the television constant.
 */
using UnityEngine;

public class DetectTV : MonoBehaviour {


	private static bool hasInit = false;
	private static bool isAndroidTV = false;
	private static bool isIOSTV = false;


	public static bool isTV() {
	
		if (!hasInit) {
			checkForTV ();
			// Recursion stops after one level because checkForTV sets hasInit even when the
			// Android query throws, so this second call reads the flags.
			return isTV();	
		}
		if (isAndroidTV || isIOSTV)	return true;

			return false;

	}

	public static void checkForTV() {
		try {
			checkForAndroidTV ();
		} catch (System.Exception) {
			// not Android (editor, iOS...): no Java classes to ask, so not an Android TV
			isAndroidTV = false;
		}
		hasInit = true;
	}

	private static void checkForiOSTV() {
	}

	private static void checkForAndroidTV() {
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"); 
		AndroidJavaClass ctx = new AndroidJavaClass("android.content.Context");
		AndroidJavaObject UI_MODE_SERVICE = ctx.GetStatic<AndroidJavaObject>("UI_MODE_SERVICE"); 
		AndroidJavaObject systemService = currentActivity.Call<AndroidJavaObject>("getSystemService", UI_MODE_SERVICE); 
		int mode = systemService.Call<int>("getCurrentModeType"); 
		
		AndroidJavaClass conf = new AndroidJavaClass("android.content.res.Configuration");
		int UI_MODE_TYPE_TELEVISION = conf.GetStatic<int>("UI_MODE_TYPE_TELEVISION"); 
		
		// The mode type is compared as a plain int, with the television value read at runtime
		// rather than hard-coded.
		if (UI_MODE_TYPE_TELEVISION == mode) {
			Debug.Log("############ This is an AndroidTV device");
			isAndroidTV = true;
		} else {
			Debug.Log("@@@@@@@@@@@@ This is NOT an AndroidTV device");
			isAndroidTV = false;
		}
	}
}
