// Stand-in for the Umeng Unity analytics SDK (Analytics, GA), written for this project with only
// the members the game calls; each call is recorded by AnalyticsService.
namespace Umeng
{
    public class Analytics
    {
        public static string AppKey { get { return "YOUR_UMENG_APP_KEY"; } }
        public static string ChannelId { get { return "YOUR_CHANNEL_ID"; } }

        public static void onResume(string appKey, string channelId) { AnalyticsService.Record("onResume " + appKey + " " + channelId); }
        public static void onPause() { AnalyticsService.Record("onPause"); }
        public static void onKillProcess() { AnalyticsService.Record("onKillProcess"); }
    }

    /// <summary>Game analytics: levels, payments, items and bonuses.</summary>
    public class GA : Analytics
    {
        /// <summary>Where a payment was made. The project's SDK copy named these; their numbers are unknown.</summary>
        public enum PaySource { 商店 = 1, 关卡选择, 礼包 }

        public enum BonusSource { 玩家赠送 = 1 }

        public static void StartLevel(string level) { AnalyticsService.Record("StartLevel " + level); }
        public static void FinishLevel(string level) { AnalyticsService.Record("FinishLevel " + level); }
        public static void FailLevel(string level) { AnalyticsService.Record("FailLevel " + level); }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            AnalyticsService.Record("Pay " + N(cash) + " " + source + " " + item + " x" + amount + " @" + N(price));
        }

        public static void Buy(string item, int amount, double price) { AnalyticsService.Record("Buy " + item + " x" + amount + " @" + N(price)); }
        public static void Use(string item, int amount, double price) { AnalyticsService.Record("Use " + item + " x" + amount + " @" + N(price)); }
        public static void Bonus(double coin, BonusSource source) { AnalyticsService.Record("Bonus " + N(coin) + " " + source); }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            AnalyticsService.Record("Bonus " + item + " x" + amount + " @" + N(price) + " " + source);
        }

        static string N(double value) { return AnalyticsService.Number(value); }
    }
}
