// Stand-in for the Umeng game agent, Java class com.umeng.analytics.game.UMGameAgent, written for
// this project: each call the game makes by CallStatic is recorded by Umeng.AnalyticsService.
using Umeng;
using UnityEngine;

namespace Android
{
    [JavaClass("com.umeng.analytics.game.UMGameAgent")]
    public static class UMGameAgent
    {
        public static void init(AndroidJavaObject context) { AnalyticsService.Record("agent init"); }
        public static void onResume(AndroidJavaObject context) { AnalyticsService.Record("agent onResume"); }

        public static void onResume(AndroidJavaObject context, string appKey, string channelId)
        {
            AnalyticsService.Record("agent onResume " + appKey + " " + (channelId ?? "null"));
        }

        public static void onPause(AndroidJavaObject context) { AnalyticsService.Record("agent onPause"); }
        public static void onKillProcess(AndroidJavaObject context) { AnalyticsService.Record("agent onKillProcess"); }
        public static void startLevel(string level) { AnalyticsService.Record("agent startLevel " + level); }
    }
}
