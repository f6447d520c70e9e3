using UnityEngine;

public class UmengManager : MonoBehaviour {


	/// <summary>
	/// The state the last OnApplicationPause reported: each call reports pause or resume by the
	/// status Unity sends, which is also sent not paused at startup.
	/// </summary>
	private bool isPause = true;  

	void Awake()
	{
		DontDestroyOnLoad(this.transform.gameObject);
		Umeng.Analytics.onResume( Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId );
	}

	void OnApplicationPause(bool pauseStatus) { 
		if( pauseStatus ) {
			Umeng.Analytics.onPause();
			
		}else {
			Umeng.Analytics.onResume( Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId );
		}
		isPause = pauseStatus;
	}
	//方法用于监听杀死进程
	void OnApplicationQuit () {
		Umeng.Analytics.onKillProcess ();
	}
}
