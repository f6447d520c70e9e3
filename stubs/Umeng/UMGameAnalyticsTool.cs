// Stand-in for the Umeng game analytics Android wrapper (UMGameAnalyticsLibForAndroid), written
// for this project: Init hands the Java agent class to the SDK; here it is recorded.
using Umeng;
using UnityEngine;

namespace UMGameAnalyticsLibForAndroid
{
    public class UMGameAnalyticsTool
    {
        public static void Init(AndroidJavaClass agent) { AnalyticsService.Record("UMGameAnalyticsTool Init"); }
    }
}
