/*
 * Regenerates energy (the PlayerPrefs "manualvalue") over real time, one point per ten-minute
 * countdown, and triggers a daily reward. Start loads maxhealth, restores points for time spent
 * away, rebuilds the countdown and starts cutsecond every second. A coroutine meanwhile fetches a
 * day number from a web time page and may open the turntable prefab. Update saves the current
 * clock every frame, so on the next launch the saved day, hour, minute and second mean the last
 * time the game ran.
 */
using UnityEngine;
using System.Collections;
using System;

public class _data : MonoBehaviour
{
    int day;
    int hour;
    int minute;
    int second;
    int addhealth;
    /// <summary>
    /// Read only in Start, so a maxhealth change made later in PlayerPrefs is not seen here until
    /// Start runs again.
    /// </summary>
    public static int maxhealth;
    string time_day;
    string timeURL = "http://www.beijing-time.org/time.asp";
    /// <summary>
    /// Together, minutee and secondd form the countdown to the next point, running from 9:59 down
    /// to 0:00; cutsecond saves them each tick as HealthMinute and HealthSecond.
    /// </summary>
    public static int minutee;
    public static int secondd;
    int netday;
    public delegate void FreshTimeEvent();
    public static event FreshTimeEvent FreshTime;
    public static void TriggerFreshTime()
    {
        if (FreshTime != null)
        {
            FreshTime();
        }
    }
    public delegate void changehealth();
    // Use this for initialization
    void Start()
    {
        maxhealth = PlayerPrefs.GetInt("maxhealth", 20);
        day = DateTime.Now.Day;
        hour = DateTime.Now.Hour;
        minute = DateTime.Now.Minute;
        second = DateTime.Now.Second;
        
        // setmanualvalue and freshHealthTime must run here, before the first Update, because
        // Update overwrites the saved timestamp they compare against.
        setmanualvalue();
        StartCoroutine(GetAndSetTime());
        freshHealthTime();
        InvokeRepeating("cutsecond", 0, 1f);
    }
    void Update()
    {
        update_localdate();
    }
    /// <summary>
    /// Acts only while energy is below max. A different saved day, or more than 3 hours away,
    /// refills to max; otherwise one point is added per full 10 minutes. Example: saved 14:50 and
    /// now 15:15 takes the 1-hour branch, (60+15-50)/10 = 2 points; saved 14:50 and now 16:15 gives
    /// (16-14-1)*6 + 25/10 = 8 points.
    /// </summary>
    void setmanualvalue()
    {
        if (PlayerPrefs.GetInt("manualvalue", 20) < maxhealth)
        {
            if (day != PlayerPrefs.GetInt("day", 0))
            {
                PlayerPrefs.SetInt("manualvalue", maxhealth);
            }
            else if (hour - PlayerPrefs.GetInt("hour", 0) > 3)
            {
                PlayerPrefs.SetInt("manualvalue", maxhealth);
            }
            else if (hour - PlayerPrefs.GetInt("hour", 0) > 1)
            {
                addhealth = (hour - PlayerPrefs.GetInt("hour", 0) - 1) * 6 + (60 + minute - PlayerPrefs.GetInt("minute", 0)) / 10;
            }
            else if (hour - PlayerPrefs.GetInt("hour", 0) == 1)
            {
                addhealth = (60 + minute - PlayerPrefs.GetInt("minute", 0)) / 10;
            }
            else if (hour - PlayerPrefs.GetInt("hour", 0) == 0)
            {
                addhealth = (minute - PlayerPrefs.GetInt("minute", 0)) / 10;
            }
            // The result is capped at maxhealth. In the refill branches addhealth is still 0, so
            // this writes max again.
            if (PlayerPrefs.GetInt("manualvalue", 20) + addhealth < maxhealth)
            {
                PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + addhealth);
            }
            else
            {
                PlayerPrefs.SetInt("manualvalue", maxhealth);
            }
        }
        SelectControl.TriggerFreshNumber();
    }
    /// <summary>
    /// Runs every frame, so the saved values always hold the last frame's clock.
    /// </summary>
    void update_localdate()
    {
        day = DateTime.Now.Day;
        hour = DateTime.Now.Hour;
        minute = DateTime.Now.Minute;
        second = DateTime.Now.Second;
        PlayerPrefs.SetInt("day", day);
        PlayerPrefs.SetInt("hour", hour);
        PlayerPrefs.SetInt("minute", minute);
        PlayerPrefs.SetInt("second", second);
    }
    /// <summary>
    /// Opens the turntable only when the fetched day differs from the stored netday and a
    /// TitleScenes(Clone) object exists. The counter is advanced before netday is stored because
    /// updatedayrewardinfo compares against the old netday.
    /// </summary>
    void dayrewardwindow()
    {
        if (time_day != PlayerPrefs.GetInt("netday", 0) + "")
        {
            if (GameObject.Find("TitleScenes(Clone)"))
            {
                updatedayrewardinfo();
                // If time_day is not an integer string, Convert.ToInt32 throws a FormatException
                // and the prefab is not created.
                PlayerPrefs.SetInt("netday", Convert.ToInt32(time_day));
                Instantiate(Resources.Load("TurnTablePrefab") as GameObject);
            }
        }
    }
    /// <summary>
    /// Cycles dayreward through 1 to 5: 0 becomes 1, 4 becomes 5, and 5 wraps to 1.
    /// </summary>
    void updatedayrewardinfo()
    {
        if (time_day != PlayerPrefs.GetInt("netday", 0) + "")
        {
            if (PlayerPrefs.GetInt("dayreward", 0) + 1 <= 5)
            {
                PlayerPrefs.SetInt("dayreward", PlayerPrefs.GetInt("dayreward", 0) + 1);

            }
            else
            {
                PlayerPrefs.SetInt("dayreward", 1);
            }
        }
    }
    IEnumerator GetAndSetTime()
    {
        WWW www = new WWW(timeURL);
        while (!www.isDone)
        {
            // Yielding the WWW resumes only when the request is done, so this loop body runs once.
            yield return www;
            // A body shorter than two characters makes Substring throw, which ends the coroutine.
            if (www.error == null && www.text.Substring(0, 2) == "t0")
            {
                SplitString(www);
                yield return new WaitForSeconds(.1f);
                dayrewardwindow();
            }
        }
    }
    /// <summary>
    /// Splits the body on ';' into key=value pairs and keeps the value after the pair containing
    /// "nday"; for example, "nday=7" sets time_day to "7".
    /// </summary>
    public void SplitString(WWW www)
    {

        //置顶符号;
        string[] rangeStr = www.text.Split(new char[] { ';' });
        for (int i = 0; i < rangeStr.Length; i++)
        {
            //置顶符号=
            string[] currentrangeStr = rangeStr[i].Split(new char[] { '=' });
            for (int j = 0; j < currentrangeStr.Length; j++)
            {
                string jstr = currentrangeStr[j];
                //包含年
                if (jstr.Contains("nyear"))
                {
                }

                else if (jstr.Contains("nmonth"))
                {
                }
                else if (jstr.Contains("nday"))
                {
                    time_day = currentrangeStr[j + 1];
                }
            }
        }
    }
    /// <summary>
    /// Runs once per second. While energy is below max, it counts secondd down and borrows from
    /// minutee, adds a point at 0:00 or when minutee goes below 0, then saves the countdown.
    /// FreshTime fires on every tick, even at full energy.
    /// </summary>
    void cutsecond()
    {
        if (PlayerPrefs.GetInt("manualvalue", 20) < maxhealth)
        {
            secondd--;
            if (secondd < 0)
            {
                secondd = 59;
                minutee--;
                if (minutee < 0)
                {
                    minutee = 9;
                    if (PlayerPrefs.GetInt("manualvalue", 20) < maxhealth)
                    {
                        PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 1);
                        SelectControl.TriggerFreshNumber();
                    }
                }
            }
            // Example: at 0:01, this tick makes 0:00, which adds a point and sets minutee to 10.
            // The next tick wraps secondd to 59 and minutee to 9, giving 9:59.
            if (secondd == 0 && minutee == 0)
            {
                PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 1);
                SelectControl.TriggerFreshNumber();
                minutee = 10;
            }
            if (minutee < 0)
            {
                PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 1);
                SelectControl.TriggerFreshNumber();
                minutee = 9;
            }
            PlayerPrefs.SetInt("HealthMinute", minutee);
            PlayerPrefs.SetInt("HealthSecond", secondd);
        }
        _data.TriggerFreshTime();
    }
    /// <summary>
    /// Rebuilds the countdown from the saved HealthMinute and HealthSecond minus the time passed
    /// since the saved clock. A different hour, or more than 10 minutes (or a negative amount)
    /// passed, restarts it at 9:59. Example: saved 10:20:30 with 5:40 left, now 10:23:10, gives
    /// minutee 5-3=2 and secondd 40-(10+60-30)=0.
    /// </summary>
    void freshHealthTime()
    {
        if (DateTime.Now.Hour != PlayerPrefs.GetInt("hour", 0) || DateTime.Now.Minute - PlayerPrefs.GetInt("minute", 0) > 10 || DateTime.Now.Minute - PlayerPrefs.GetInt("minute", 0) < 0)
        {
            minutee = 9;
            secondd = 59;
        }
        else
        {
            if (PlayerPrefs.GetInt("HealthMinute", 9) - (DateTime.Now.Minute - PlayerPrefs.GetInt("minute", 0)) > -1)
            {

                minutee = PlayerPrefs.GetInt("HealthMinute", 9) - (DateTime.Now.Minute - PlayerPrefs.GetInt("minute", 0));
                
            }
            else
            {
                minutee = 9;
                // When the minutes passed exceed the saved countdown, one point is added and the
                // minute restarts at 9.
                PlayerPrefs.SetInt("manualvalue", PlayerPrefs.GetInt("manualvalue", 20) + 1);
            }
            if (PlayerPrefs.GetInt("HealthSecond", 59) > DateTime.Now.Second - PlayerPrefs.GetInt("second", 0))
            {
                if (DateTime.Now.Second - PlayerPrefs.GetInt("second", 0) >= 0)
                {
                    secondd = PlayerPrefs.GetInt("HealthSecond", 59) - (DateTime.Now.Second - PlayerPrefs.GetInt("second", 0));
                }
                else
                {
                    // This branch compares against secondd's current value, which is whatever the
                    // countdown last held.
                    if (secondd >= PlayerPrefs.GetInt("HealthSecond", 59) - (DateTime.Now.Second + 60 - PlayerPrefs.GetInt("second", 0)))
                    {
                        secondd = PlayerPrefs.GetInt("HealthSecond", 59) - (DateTime.Now.Second + 60 - PlayerPrefs.GetInt("second", 0));
                    }
                    else
                    {
                        secondd = PlayerPrefs.GetInt("HealthSecond", 59) - (DateTime.Now.Second + 60 - PlayerPrefs.GetInt("second", 0)) + 60;
                    }
                    
                }
            }
            else
            {
                secondd = PlayerPrefs.GetInt("HealthSecond", 59) + 60 - DateTime.Now.Second + PlayerPrefs.GetInt("second", 0);
                if (minutee < 9)
                {
                    minutee--;
                }
            }
        }
        // Clamps secondd into the range 0 to 59 after the arithmetic.
        if (secondd < 0)
        {
            secondd = 59;
        }
        else if(secondd>59)
        {
            secondd = 59;
        }
    }
	bool isfocus;
    /// <summary>
    /// isfocus starts false and the first branch keeps it false, so every call recomputes the
    /// countdown from the saved clock.
    /// </summary>
    void OnApplicationPause()
    {
        //暂停刷新体力时间
		if(isfocus==false){
        	freshHealthTime();			
			isfocus = false;
		}else{
			isfocus=true;
		}
    }
}
