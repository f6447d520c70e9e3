// Stand-in for the Java class com.unity3d.player.UnityPlayer, written for this project: it holds
// the game's Android activity (GameActivity), and Reset clears the whole Java side between tests.
using UnityEngine;

namespace Android
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public static class UnityPlayer
    {
        static GameActivity s_Activity = new GameActivity();

        /// <summary>The running activity, read by the game with GetStatic("currentActivity").</summary>
        public static GameActivity currentActivity { get { return s_Activity; } }

        /// <summary>A fresh activity, billing back to unpaid, and no analytics events (agent and SDK).</summary>
        public static void Reset()
        {
            s_Activity = new GameActivity();
            GameActivity.s_Paid = false;
            Umeng.AnalyticsService.Reset();
        }
    }
}
