/*
 * Passes a pay code to the Android activity's Unity_Order Java method through Unity's JNI bridge.
 */
using System;
using UnityEngine;
public class MMPayController   {
public static void MMOrder(String paycode){ 
		//调用咪咪支付的方法
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("Unity_Order", paycode);
	}
}
