// Stand-in for the game's Android activity (Java), written for this project: billing (Unity_Order),
// Umeng feedback and share, and the iFlytek leaderboard (SSW*). It keeps what it is asked and answers
// the game as the real one does, with UnitySendMessage to the object "EasySDK".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Android
{
    public class GameActivity
    {
        internal static bool s_Paid;

        /// <summary>For tests only: orders are then paid (PaySuccess) or refused (PayFail) until Reset.</summary>
        public static void PayNextOrders(bool paid) { s_Paid = paid; }

        // ---- billing ----------------------------------------------------------------------------

        public readonly List<string> Orders = new List<string>();

        public void Unity_Order(string paycode)
        {
            Orders.Add(paycode);
            Debug.Log("[billing] order " + paycode + (s_Paid ? ": paid" : ": failure"));
            if (s_Paid) EngineHost.UnitySendMessage("EasySDK", "PaySuccess", paycode);
            else EngineHost.UnitySendMessage("EasySDK", "PayFail", "failure");
        }

        // ---- feedback and share ------------------------------------------------------------------

        public int FeedbackOpened;

        public void ShowFeedback()
        {
            FeedbackOpened++;
            Debug.Log("[feedback] opened");
        }

        public string ShareAppKey, ShareTitle, ShareContent, ShareUrl;
        public bool ShareUseQQ, ShareUseWeixin, ShareUseWeibo;
        public readonly List<(string content, string title)> Shares = new List<(string content, string title)>();

        public void initShare(string appKey, string title, string content, string url, bool useQQ, bool useWeixin, bool useWeibo)
        {
            ShareAppKey = appKey; ShareTitle = title; ShareContent = content; ShareUrl = url;
            ShareUseQQ = useQQ; ShareUseWeixin = useWeixin; ShareUseWeibo = useWeibo;
        }

        public void openShare(string content, string title)
        {
            Shares.Add((content, title));
            Debug.Log("[share] " + title + ": " + content);
        }

        // ---- leaderboard -------------------------------------------------------------------------

        public string SswAppId, SswSecret;

        /// <summary>Reported scores by mode. A report carries no mode, so it goes under the default mode "".</summary>
        public readonly Dictionary<string, List<double>> Scores = new Dictionary<string, List<double>>();

        /// <summary>The last ranking shown.</summary>
        public List<double> LastRanking = new List<double>();

        public void SSWInit(string appid, string secret) { SswAppId = appid; SswSecret = secret; }

        /// <summary>Kept even before SSWInit; a score that is not a number is refused with an error.</summary>
        public void SSWUpdateScore(string score)
        {
            if (!double.TryParse(score, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
            {
                Debug.LogError("[rank] score is not a number: " + score);
                return;
            }
            if (!Scores.TryGetValue("", out List<double> list)) Scores[""] = list = new List<double>();
            list.Add(value);
        }

        public void SSWShowRank() { SSWShowRank(true, ""); }

        public void SSWShowRank(bool order) { SSWShowRank(order, ""); }

        /// <summary>order: from big to small (true) or small to big; mode: the mode whose scores are listed.</summary>
        public void SSWShowRank(bool order, string mode)
        {
            mode = mode ?? "";
            IEnumerable<double> scores = Scores.TryGetValue(mode, out List<double> list) ? list : new List<double>();
            LastRanking = (order ? scores.OrderByDescending(s => s) : scores.OrderBy(s => s)).ToList();
            string shown = LastRanking.Count == 0 ? "(no scores)" : string.Join(", ", LastRanking.Select(s => s.ToString(CultureInfo.InvariantCulture)));
            Debug.Log("[rank] mode \"" + mode + "\", " + (order ? "big to small" : "small to big") + ": " + shown);
        }
    }
}
