/*
 * Static bridge into the Android activity. Each method gets UnityPlayer's currentActivity through
 * AndroidJavaClass and calls a Java method of the same name on it; openPay also passes the item
 * name.
 */
using UnityEngine;

public class U3dCallAndroid {

	public static bool isValidPackage() {
		// Returns true unconditionally.
		return true;
	}
	
    public static void OpenExitDialog()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jc.GetStatic<AndroidJavaObject>("currentActivity").Call("OpenExitDialog");
    }
	
	public static void openPay(string itemname){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo= jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("openPay",itemname);
	}
	
	public static void resetCoinsTmp()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jc.GetStatic<AndroidJavaObject>("currentActivity").Call("resetCoinsTmp");
	}
	
}
