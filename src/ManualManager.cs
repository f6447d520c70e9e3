/*
 * Shows app lifecycle events on two text meshes: the pause state each time it changes, and the
 * quit time that an earlier run saved. A coroutine also downloads a time page and takes the year,
 * month and day out of its text into string fields.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;

public class ManualManager : MonoBehaviour {

	string time_year;
	string time_month;
	string time_day;
	public tk2dTextMesh PauseText;
	public tk2dTextMesh QuitText;

	
	string timeURL = "http://www.beijing-time.org/time.asp";
		
	void Start () {
		// Empty on the first run, because OnApplicationQuit writes this key only when the app
		// quits.
		QuitText.text = PlayerPrefs.GetString("OnApplicationQuit");
	}
	
	
	void Update () 
	{
	}

	
	
	#region GetWebTime
	IEnumerator GetAndSetTime()
	{
		WWW www = new WWW(this.timeURL);
		while (!www.isDone) 
		{
			Debug.Log ("It is getting web time...");
			// Yielding the WWW object waits for the download to finish, so the loop body normally
			// runs once.
			yield return www;
			if (www.error == null) 
			{
				/* Data received from the site is as the following:
				 * 
				 * t0=
				 * t1=2014-11-27 18:49:06
				 * t2=2014-11-27 08:49:06.108
				 * t3=20141127184906
				 * fztimess_rn=108
				 * fztimess_etime=fztimess_new_time[nTimeIndex]+108
				 * nowjishutime=2014-11-27 08:49:06
				 * nowjishutimess=108
				 * bt=2014-11-27 18:49:06
				 * btt=2014-11-27 08:49:06.108
				 * nyear=2014,nmonth=11,nday=27,ntime=08,ntime_m=49,ntime_ss=06,nss=108
				 */
				if(www.text.Substring(0, 2) == "t0") 
				{
					SplitString(www);
	
					Debug.Log ("It has get web time");
				}
				
			}

			else Debug.Log ("Network connection failed");

		}
	}
	
	/// <summary>
	/// Splits the text on ';' and then on '='. When a piece contains one of the field names, the
	/// piece after it becomes the value; for example, "nday=X" splits into "nday" and "X", so
	/// time_day becomes "X".
	/// </summary>
	void SplitString(WWW www)
	{
		string[] allString = www.text.Split(';');	
		for(int i=0; i<allString.Length; i++)
		{
			string[] st = allString[i].Split('=');
			for(int j=0; j<st.Length; j++)
			{
				string t = st[j];	
				if(t.Contains("nyear"))
				{
					time_year = st[j+1];		
				}
				else if(t.Contains("nmonth"))
				{
					time_month = st[j+1];
				}
				else if(t.Contains("nday"))
				{
					time_day = st[j+1];
				}		
			}
		}
	}
	#endregion
	
	
	void OnApplicationPause(bool pause)
	{
		PauseText.text = "OnApplicationPause:" + pause;
	}

	void OnApplicationQuit()
	{
		// DateTime.Now is turned into text in the current culture's format.
		PlayerPrefs.SetString("OnApplicationQuit", "OnApplicationQuit:" + DateTime.Now);
	}
}
