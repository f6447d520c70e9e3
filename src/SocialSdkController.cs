/*
 * Wraps the Android activity's share methods: InitSocial passes the key, default share text and
 * platform flags to initShare, and OpenShare opens sharing with the given content and title.
 */
using System;
using UnityEngine;
public class SocialSdkController   {
//分享相关的内容

//初始化SDK设置partner等信息  分享内容  和 分享的URL
	public static void InitSocial(String umengAppKey, String title, String content, String url,
            bool useQQ, bool useWeixin, bool useWeibo) {
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("initShare", umengAppKey, title,content,url,useQQ,useWeixin,useWeibo);
	}

	//分享的应用   不带图片
	public static void OpenShare(String shareContent ,String shareTitle){
		Debug.Log(shareTitle);
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("openShare", shareContent,shareTitle);
		// Releases the JNI references for the activity and the UnityPlayer class once the call
		// returns.
		jo.Dispose ();
		jc.Dispose ();
	}

	//直接分享
	public static void OpenShare(String shareContent){
		OpenShare(shareContent,string.Empty);
	}

}
