/*
 * Static wrappers for leaderboard calls on the Android activity: each method fetches
 * UnityPlayer.currentActivity and invokes a named Java method with its arguments.
 */
using System;
using UnityEngine;
//讯飞排行榜的应用
//显示排行榜
//上传排行榜

public class SSWPlatform   {

	//讯飞排行榜初始化  //设置appid 和 appsecret
	public static void InitSSW(String appid,String secret){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("SSWInit", appid,secret);
	}

	//提交排行榜的积分  
	public static void ReportScore(String score){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		// Scores are sent as strings, so callers format the number themselves.
		jo.Call ("SSWUpdateScore", score);
	}

	//显示排行榜
	public static void ShowRank(){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		// The three ShowRank overloads all call SSWShowRank with zero, one or two arguments, so
		// the activity needs a matching Java method for each argument count used.
		jo.Call ("SSWShowRank");
	}

	//显示排行榜  //order 是否从大到小
	public static void ShowRank(bool order){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("SSWShowRank", order);
	}

	//显示排行榜  //order 是否从大到小 mode 模式ID
	public static void ShowRank(bool order,String mode){
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call ("SSWShowRank", order,mode);
	}
}
