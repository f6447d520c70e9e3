/*
 * Boots the game through GameSetup, writes the clock's and calendar's saved values straight into
 * PlayerPrefs, then steps frames and taps controls to check stamina, the prize wheel, the reward
 * calendar and the slot machine. NextRoll seeds UnityEngine.Random so the wheel's roll lands in a
 * chosen band. PointerAngle and Turned read the wheel pointer's angle to measure how fast it
 * turns. Tests that need the web time page boot again with WWW sent through a TimePage proxy, and
 * Dispose clears that proxy before the base teardown.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The daily rewards: stamina clock, prize wheel, reward calendar, slot machine.</summary>
public class DailyTests : GameTest
{
    /// <summary>
    /// Kept so that Dispose, and a later boot in the same test, can dispose the page made by
    /// BootWithTimePage.
    /// </summary>
    TimePage m_Page;

    /// <summary>Boots again with WWW going through the web time page's replacement.</summary>
    void BootWithTimePage()
    {
        m_Page = new TimePage();
        // Set before booting, because a WWW reads EngineHost.WwwProxy when it is created, so
        // requests made during boot already go through the page.
        EngineHost.WwwProxy = m_Page.Proxy;
        GameSetup.Boot(null, 7);
    }

    public override void Dispose()
    {
        // With no proxy set, a WWW fails at once, so each later test starts without the page.
        EngineHost.WwwProxy = null;
        m_Page?.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Both the stamina keys and the key count use this, and callers pass 20 as the fallback where
    /// an unset stamina value means a full 20.
    /// </summary>
    static int Pref(string key, int otherwise = 0) { return PlayerPrefs.GetInt(key, otherwise); }

    /// <summary>The clock's saved time: minutes and hours before now, today unless another day is named.</summary>
    static void Saved(int manual, int hoursAgo, int minutesAgo, int day = 0)
    {
        DateTime now = DateTime.Now;
        PlayerPrefs.SetInt("manualvalue", manual);
        PlayerPrefs.SetInt("day", day == 0 ? now.Day : day);
        // Hours and minutes are subtracted without borrowing: 25 minutes ago at 10:05 is stored as
        // hour 10 and minute -20.
        PlayerPrefs.SetInt("hour", now.Hour - hoursAgo);
        PlayerPrefs.SetInt("minute", now.Minute - minutesAgo);
        PlayerPrefs.SetInt("second", now.Second);
    }

    /// <summary>
    /// Expects "mm:ss", and Substring(3) skips the colon: "09:58" gives 9*60+58 = 598.
    /// </summary>
    static int Seconds(string mmss) { return int.Parse(mmss.Substring(0, 2)) * 60 + int.Parse(mmss.Substring(3)); }

    /// <summary>Seeds the engine's random so the wheel's next roll (1..100) falls in [lo, hi].</summary>
    static void NextRoll(int lo, int hi)
    {
        // Tries seeds from 0 upward until one rolls inside the band. The same seed is then set
        // again, so the game's next Range(1, 101) repeats that roll. The loop only ends once such
        // a seed is found.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.seed = seed;
            int roll = UnityEngine.Random.Range(1, 101);
            if (roll >= lo && roll <= hi) { UnityEngine.Random.seed = seed; return; }
        }
    }

    static float PointerAngle() { return Obj("TurnTablePrefab(Clone)").GetComponent<TurnTable>().pointer.transform.eulerAngles.z; }

    /// <summary>How far the pointer has turned since the angle given.</summary>
    static float Turned(float from) { return Math.Abs((PointerAngle() - from + 540) % 360 - 180); }

    [Fact]
    public void StaminaCountdownRunsOnThePickerAndAddsOneEveryTenMinutes()
    {
        Saved(15, 0, 0);
        ToPicker();
        string shown = Text("Time_Text");
        Assert.Matches(new Regex(@"^\d\d:\d\d$"), shown);
        Assert.Equal("15/20", Text("ManualValue_NumText"));
        // With 15 of 20, a countdown runs. After 60 seconds it has dropped by exactly 60.
        Wait(60);
        Assert.Equal(Seconds(shown) - 60, Seconds(Text("Time_Text")));
        // Waiting the shown time less 62 seconds leaves 2 seconds on the clock, for example 450 →
        // 390 → 2, so the stamina is still 15.
        Wait(Seconds(shown) - 62);
        Assert.Equal("15/20", Text("ManualValue_NumText"));
        // Three more seconds cross zero. Stamina becomes 16 and the countdown starts again, with
        // up to a second of slack in the pattern below.
        Wait(3);
        Assert.Equal(16, Pref("manualvalue"));
        Assert.Equal("16/20", Text("ManualValue_NumText"));
        Assert.Matches(new Regex(@"^(10:00|09:5\d)$"), Text("Time_Text"));
    }

    [Fact]
    public void ClockCatchesUpFromTheSavedTimeAtStartAndOnResume()
    {
        (int manual, int hours, int minutes, int day, int expected)[] starts =
        {
            (5, 0, 25, 0, 7), (5, 1, 0, 0, 11), (5, 2, 0, 0, 17), (18, 1, 0, 0, 20), (5, 4, 0, 0, 20), (5, 0, 0, DateTime.Now.Day % 28 + 1, 20),
        };
        // Each row is one stamina per ten minutes, capped at 20. For example, 25 minutes gives 5+2
        // = 7, 2 hours gives 5+12 = 17, and 1 hour from 18 stops at 20. A saved day of Day % 28 +
        // 1 is never today's day, so that row counts as another day and fills to 20.
        foreach (var s in starts)
        {
            GameSetup.Boot(null, 7);
            Saved(s.manual, s.hours, s.minutes, s.day);
            ToTitle();
            Assert.Equal(s.expected, Pref("manualvalue"));
        }
        GameSetup.Boot(null, 7);
        Saved(5, 0, 0);
        ToTitle();
        // Three minutes away: the countdown goes on from where it was.
        Saved(5, 0, 3);
        PlayerPrefs.SetInt("HealthMinute", 9);
        PlayerPrefs.SetInt("HealthSecond", 30);
        // A pause and then a resume are both sent, and each is expected to apply the time since
        // the saved clock. In the first, 9:30 left less 3 minutes gives 6:30.
        EngineHost.SendApplicationPause(true);
        Assert.Equal((6, 30), (_data.minutee, _data.secondd));
        // Away longer than the countdown had left: one stamina and a new countdown.
        Saved(5, 0, 8);
        PlayerPrefs.SetInt("HealthMinute", 5);
        EngineHost.SendApplicationPause(false);
        Assert.Equal((9, 6), (_data.minutee, Pref("manualvalue")));
    }

    [Fact]
    public void WheelOpensOverTheTitleOnANewDayAndASpinGrantsItsPrize()
    {
        BootWithTimePage();
        ToTitle();
        Assert.NotNull(Obj("TitleScenes(Clone)"));
        Assert.NotNull(Obj("TurnTablePrefab(Clone)"));
        // On a new day, netday is set to today's day number when the wheel opens.
        Assert.Equal(DateTime.Now.Day, Pref("netday"));
        Assert.True(TitleSceneControl.isDialogOn);

        // Band 1..45 shows sprite "a" and grants one stamina, as the band table below also lists.
        NextRoll(1, 45);
        Do("tap start");
        Assert.Null(Obj("start"));
        // The angle turned in one 0.02 s step, 1.5 s into the spin, is the reference speed.
        Wait(1.5f);
        float a = PointerAngle();
        Wait(0.02f);
        float fast = Turned(a);
        Wait(3);
        a = PointerAngle();
        Wait(0.02f);
        // Three seconds later the pointer still moves, but at most half as fast.
        Assert.InRange(Turned(a), 0.01f, fast / 2);
        Wait(2.5f);
        a = PointerAngle();
        Wait(0.5f);
        // By about 7 s the pointer has stopped and no longer changes over half a second.
        Assert.Equal(a, PointerAngle());
        Assert.Equal("a", Obj("giftsprite").GetComponent<tk2dSprite>().spriteName);

        Do("tap getgift");
        Wait(1);
        // Unset stamina reads as 20, so 21 means exactly one was added.
        Assert.Equal(21, Pref("manualvalue", 20));
        Assert.Null(Obj("TurnTablePrefab(Clone)"));
        Assert.False(TitleSceneControl.isDialogOn);
    }

    [Fact]
    public void EachBandOfTheWheelGivesItsPrize()
    {
        ToTitle();
        (int lo, int hi, string sprite, string key, int delta)[] bands =
        {
            (70, 99, "g", null, 0), (60, 69, "f", null, 0), (1, 45, "a", "manualvalue", 1), (46, 52, "b", "manualvalue", 2),
            (53, 56, "c", "manualvalue", 5), (57, 58, "d", "maxhealth", 1), (59, 59, "e", "maxhealth", 2), (100, 100, "h", "keys", 1),
        };
        foreach (var band in bands)
        {
            // Every prize except another spin closes the wheel, so it is spawned again before the
            // next band.
            if (Obj("TurnTablePrefab(Clone)") == null) Do("spawn TurnTablePrefab");
            // Read with the same fallback as the check after the prize, so unset keys compare
            // correctly.
            int before = band.key == null ? 0 : Pref(band.key, band.key == "keys" ? 0 : 20);
            NextRoll(band.lo, band.hi);
            Do("tap start");
            Wait(7);
            Assert.Equal(band.sprite, Obj("giftsprite").GetComponent<tk2dSprite>().spriteName);
            Do("tap getgift");
            Wait(1);
            if (band.key != null) Assert.Equal(before + band.delta, Pref(band.key, band.key == "keys" ? 0 : 20));
            // Another spin keeps the wheel open with its start button, so Back stays with it; every other prize closes it.
            Assert.Equal(band.sprite == "g", Obj("TurnTablePrefab(Clone)") != null && Obj("start") != null);
            Assert.Equal(band.sprite == "g", TitleSceneControl.isDialogOn);
        }
    }

    [Fact]
    public void CalendarClaimGrantsTheDaysSpinsOnceAndMarksTheDays()
    {
        ToTitle();
        // Day index 2 matches the (3, 0) row of the reward table in the next test.
        PlayerPrefs.SetInt("dayreward", 2);
        Do("spawn dayreward");
        // Tapping claim twice still adds the three spins only once.
        Do("tap commite", "tap commite");
        Assert.Equal(3, Pref("spinamount"));
        Assert.NotNull(Obj("day1/yilingqu"));
        Assert.NotNull(Obj("day2/yilingqu"));
        Assert.NotNull(Obj("day3/mingtianlailing"));
        Assert.Null(Obj("day3/yilingqu"));
        Assert.NotNull(Obj("day5/yingyin"));
        // The calendar is expected to close itself about five seconds after the claim.
        Wait(5.1f);
        Assert.Null(Obj("dayreward(Clone)"));
    }

    [Fact]
    public void CalendarDayAdvancesOnceADayAndEachDayGivesItsReward()
    {
        // (saved day, the last day seen is today, day after the start)
        foreach ((int saved, bool today, int next) in new[] { (2, true, 2), (2, false, 3), (5, false, 1) })
        {
            // Disposes the previous row's page before BootWithTimePage makes a new one.
            m_Page?.Dispose();
            BootWithTimePage();
            PlayerPrefs.SetInt("dayreward", saved);
            PlayerPrefs.SetInt("netday", today ? DateTime.Now.Day : 0);
            ToTitle();
            Assert.Equal(next, Pref("dayreward"));
            Assert.Equal(!today, Obj("TurnTablePrefab(Clone)") != null);
        }
        EngineHost.WwwProxy = null;
        (int spins, int keys)[] rewards = { (0, 0), (1, 0), (3, 0), (5, 0), (0, 1), (0, 3) };
        // Rewards by calendar day: day 0 gives nothing, days 1 to 3 give 1, 3 and 5 spins, and
        // days 4 and 5 give 1 and 3 keys.
        for (int day = 0; day <= 5; day++)
        {
            GameSetup.Boot(null, 7);
            PlayerPrefs.SetInt("dayreward", day);
            ToTitle();
            Do("spawn dayreward", "tap commite");
            Assert.Equal(rewards[day], (Pref("spinamount"), Pref("keys")));
        }
    }

    [Fact]
    public void SlotMachineSpendsASpinAndThreePressesStopTheReelsLeftToRight()
    {
        ToTitle();
        PlayerPrefs.SetInt("spinamount", 1);
        Do("spawn PullBar");
        Assert.Equal("1", Text("spinnubtext"));
        // The first press spends the spin and starts the reels. Each later press stops the next
        // reel, which the spinopen flags show moving from reel 1 to reel 3.
        Do("tap spinbutton");
        Assert.Equal(0, Pref("spinamount"));
        Assert.Equal("0", Text("spinnubtext"));
        Wait(0.5f);
        Transform reel1 = Obj("ScrollableArea_Vertical1").transform;
        Do("tap spinbutton");
        Assert.Equal((false, true, false), (PullBarcontrol.spinopen1, PullBarcontrol.spinopen2, PullBarcontrol.spinopen3));
        Wait(0.5f);
        // Half a second after reel 1 stops, its third child has settled at y = -1.4, checked to
        // three decimals.
        Assert.Equal(-1.4f, reel1.GetChild(2).localPosition.y, 3);
        Do("tap spinbutton");
        Assert.Equal((false, false, true), (PullBarcontrol.spinopen1, PullBarcontrol.spinopen2, PullBarcontrol.spinopen3));
        Do("tap spinbutton");
        Assert.False(PullBarcontrol.spinopen3);
        // Keys are set directly, and the label is expected to pick up the new value within 0.1 s.
        PlayerPrefs.SetInt("keys", 7);
        Wait(0.1f);
        Assert.Equal("7", Text("keynub"));

        Do("tap buybutton");
        Assert.NotNull(Obj("Shop(Clone)"));
        // No spin left: the press opens the shop instead.
        Do("tap spinbutton");
        // The buy button's shop and this press's shop are both open, and the spin count stays at
        // 0.
        Assert.Equal(2, EngineHost.LiveObjects().Count(g => g.name == "Shop(Clone)"));
        Assert.Equal(0, Pref("spinamount"));
        Do("tap PullBar(Clone)/CloseButton");
        Assert.Null(Obj("PullBar(Clone)"));
        Assert.False(SelectControl.DialogIsOn);
    }
}
