using UnityEngine;

public class UmengManager : MonoBehaviour {


	/// <summary>
	/// Starts true, so the first OnApplicationPause pauses. After that, calls alternate between
	/// pause and resume, which relies on pause and resume events strictly alternating.
	/// </summary>
	private bool isPause = true;  

	void Awake()
	{
		DontDestroyOnLoad(this.transform.gameObject);
		Umeng.Analytics.onResume( Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId );
	}

	void OnApplicationPause() { 
		if( isPause ) {
			Umeng.Analytics.onPause();
			
		}else {
			Umeng.Analytics.onResume( Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId );
		}
		isPause = !isPause;
	}
	//方法用于监听杀死进程
	void OnApplicationQuit () {
		Umeng.Analytics.onKillProcess ();
	}
}
