using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Levels 9 to 14 of the level table, ChoosePic, SetClock, StackCake, charge, Drum and
/// GoldenFingers, each played from the picker through ready-go to a finish graded with the level
/// table (checking the score rule it rests on), and to each fail reason, which the lose screen
/// shows; and their demo loops.
/// </summary>
public class Levels9To14Tests : GameTest
{
    /// <summary>The win screen with the grade the level table gives the score SaveScore kept.</summary>
    static float Won(int level)
    {
        Wait(3f);
        Assert.NotNull(Obj("OverScene(Clone)"));
        float score = PlayerPrefs.GetFloat("Level" + level + "Score");
        Assert.Equal(Expected(level, score), DataManager.Instance.CurrentGrade);
        return score;
    }

    /// <summary>The grade by the level table: higher is better when S is above A.</summary>
    static string Expected(int level, float score)
    {
        GameData d = GameDataInit.Instance.gameData[level];
        float[] t = new[] { d.Level_S, d.Level_A, d.Level_B, d.Level_C, d.Level_D, d.Level_E }.Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        int i = Array.FindIndex(t, x => t[0] > t[1] ? score >= x : score <= x);
        return i < 0 ? "F" : "SABCDE"[i].ToString();
    }

    static float Number(string name) { return float.Parse(Text(name).TrimStart('+').TrimEnd('%'), CultureInfo.InvariantCulture); }

    static string SpriteOf(string name)
    {
        tk2dSprite s = Obj(name).GetComponent<tk2dSprite>();
        return s.spriteId == 0 ? null : s.spriteName;
    }

    static bool Pressable(string name) { return Obj(name).GetComponent<tk2dUIItem>().CanPress; }

    [Fact]
    public void ChoosePicAddsTenDownToThreePointsByTheSecondsEachMatchTook()
    {
        Play(8);
        Until(() => SpriteOf("picture1") != null);
        string chosen = SpriteOf("picture1");
        Do("tap button");
        float clip = 0, total = 0;                         // the seconds as the game sums them, frame by frame
        for (int k = 8; k >= 2; k--)                       // frames turn to the top: 8, 7 ... 2
        {
            for (int f = 0; f < 1000 && !(SpriteOf("picture" + k) == chosen && Pressable("button")); f++)
            {
                EngineHost.Step();
                clip += Time.deltaTime;
            }
            Do("tap button");
            float points = Number("scoretext");
            total += points;
            if (k < 8) Assert.Equal(clip < 2 ? 10 : clip >= 8 ? 3 : 11 - (int)clip, points);
            clip = Time.deltaTime;
        }
        Assert.Equal(total, Won(8));
    }

    [Fact]
    public void ChoosePicFailsOnAnotherPicture()
    {
        Play(8);
        Until(() => SpriteOf("picture1") != null);
        string chosen = SpriteOf("picture1");
        Do("tap button");
        Until(() => SpriteOf("picture8") != null && SpriteOf("picture8") != chosen && Pressable("button"));
        Do("tap button");
        Assert.Equal("图片不一样哦", Lost(false));
    }

    /// <summary>Turns each clock's hand back to 12, 30 degrees a tap; the round's time as the clock showed it.</summary>
    static float SetClocks()
    {
        tk2dTextMesh time = Obj("timetext").GetComponent<tk2dTextMesh>();
        for (int i = 1; i <= 3; i++)
        {
            int taps = (int)Math.Round(Obj("clock" + i + "/pointer").transform.eulerAngles.z / 30);
            Assert.Contains(taps, new[] { 2, 4, 6, 7 });
            for (int t = 0; t < taps; t++) Do("tap button" + i);
        }
        return float.Parse(time.text, CultureInfo.InvariantCulture);
    }

    [Fact]
    public void SetClockScoresTheAverageOfThreeRounds()
    {
        Play(9);
        float sum = 0;
        for (int round = 0; round < 3; round++)
        {
            Wait(1f);
            sum += SetClocks();
            Wait(0.6f);
            Assert.True(Obj("Grade(Clone)/prefect").renderer.enabled);   // each round's second, in seconds like S (3)
            Wait(1f);
        }
        Assert.Equal(sum / 3, Won(9), 2);
    }

    [Fact]
    public void SetClockFailsPastTwelveAndOnTimeout()
    {
        Play(9);
        SetClocks();
        Do("tap button2");
        Assert.Equal("超过12点啦", Lost());
        Wait(10.1f);
        Assert.Equal("手太慢喽！", Lost(false));
    }

    /// <summary>Holds the mouse on the dropping cake for the seconds, then lets go.</summary>
    static void Hold(float seconds)
    {
        Do("keydown Mouse0");
        Wait(seconds);
        Do("keyup Mouse0");
        Wait(1f);
    }

    [Fact]
    public void StackCakeScoresTheTopCakesSize()
    {
        Play(10);
        Wait(0.4f);
        foreach (float s in new[] { 1.56f, 1.54f, 1.4f, 1.3f, 1f }) Hold(s);
        float top = Number("scole(Clone)/scale");
        Assert.Equal(top, Won(10));
        Assert.InRange(top, 60, 69);                       // 30% grows 1% a frame held: E
    }

    [Fact]
    public void StackCakeFailsWhenACakeOutgrowsTheOneBelow()
    {
        Play(10);
        Wait(0.4f);
        Hold(1.2f);
        Hold(1.4f);
        Assert.Equal("箱子太大了", Lost(false));
    }

    /// <summary>Both buttons (or A and D) held until the charge reads at least the percent; what it read.</summary>
    static float Charge(bool keys, float upTo)
    {
        Do(keys ? new[] { "keydown A", "keydown D" } : new[] { "down button1", "down button2" });
        Until(() => Number("charggenubtext") >= upTo, 300);
        float charged = Number("charggenubtext");
        Do(keys ? new[] { "keyup A", "keyup D" } : new[] { "up button1", "up button2" });
        Wait(1.1f);
        return charged;
    }

    [Fact]
    public void ChargeScoresTheAverageOfFourBatteries()
    {
        Play(11);
        Do("down button1");
        Wait(0.5f);
        Do("up button1");
        Assert.Equal("0.0%", Text("charggenubtext"));      // one hand charges nothing
        float sum = Charge(false, 94) + Charge(false, 80) + Charge(true, 94) + Charge(true, 94);
        Assert.InRange(Won(11), sum / 4 - 0.05f, sum / 4 + 0.05f);   // each read to 0.1%
    }

    [Fact]
    public void ChargeFailsPastAHundred()
    {
        Play(11);
        Do("down button1", "down button2");
        Wait(2.1f);                                        // 50% a second on the first battery
        Assert.Equal("100.0%", Text("charggenubtext"));
        Assert.Equal("哎呦，充爆了…", Lost(false));
    }

    static readonly string[] DrumPoints = { "click -1 -1", "click 1 -1", "click 1 1", "click -1 1" };

    /// <summary>Clicks round the four quarters, each after the pause, until no hit is left: sides that do not alternate don't count.</summary>
    static int Drum(float pause = 0)
    {
        int clicks = 0;
        while (Text("hitnubtext") != "0" && clicks < 200)
        {
            Wait(pause);
            Do(DrumPoints[clicks++ % 4]);
        }
        return clicks;
    }

    [Fact]
    public void DrumScoresTheSecondsTaken()
    {
        Play(12);
        Do("click -1 -1", "click -1 -1");
        Assert.Equal("23", Text("hitnubtext"));            // the same side twice counts once
        Assert.InRange(Drum(), 24, 100);
        Wait(0.6f);
        float shown = Number("timetext");
        Wait(2f);                                          // the drum would have moved on to its next stage by now
        Assert.Equal(shown, Number("timetext"));           // the clock stopped at the win
        Assert.Equal(shown, Won(12), 2);
        Do("tap RestartButton");
        ThroughDemo();
        Drum(0.1f);                                        // at a player's pace the drum turns through its four stages once
        Until(() => Obj("OverScene(Clone)") != null);
    }

    [Fact]
    public void DrumFailsOnOverHitAndTimeout()
    {
        Play(12);
        Drum();
        Do(DrumPoints);
        Assert.Equal("over hit", Lost());
        Wait(10f);
        Assert.Equal("time out", Lost(false));
    }

    static readonly int[] Gaps = { 1, 2, 3, 4, 5, 4, 3, 2 };

    [Fact]
    public void GoldenFingersScoresTheSecondsForThirtyGaps()
    {
        Play(13);
        Do("tap gap3");                                    // not lit: starts the clock, counts nothing
        Assert.Equal("1", Text("gap1/num/TextMesh"));
        for (int k = 0; k < 30; k++)
        {
            Do("tap gap" + Gaps[k % 8]);
            Wait(0.16f);
        }
        float shown = Number("timeTextMesh");
        Assert.Equal(shown, Won(13), 2);
        Assert.Equal("A", DataManager.Instance.CurrentGrade);   // about 5.6 s: over S (5)
    }

    [Fact]
    public void GoldenFingersFailsOnTheFingersAndOnTimeout()
    {
        Play(13);
        Do("tap gap1", "tap Fingers");
        Assert.Equal("不要戳到自己！", Lost());
        Do("tap gap1");
        Wait(10.1f);
        Assert.Equal("时间到！", Lost(false));
    }

    [Fact]
    public void GuidesLoop()
    {
        ToTitle();
        foreach (string g in new[] { "Guide_CHoosePic", "Guide_SetClock", "Guide_StackCake", "Guide_charge", "Beatboy", "Guide_GoldenFingers" })
            Do("spawn Guide/" + g);
        var seen = new HashSet<string>();
        for (int i = 0; i < 800; i++)                      // 16 s: each loop goes round at least twice
        {
            EngineHost.Step();
            seen.Add("Juge " + SpriteOf("Guide_StackCake(Clone)/Juge"));
            seen.Add("nub " + Text("Guide_charge(Clone)/nub"));
            seen.Add("pic7 " + SpriteOf("pic7"));
            seen.Add("boy " + SpriteOf("Beatboy(Clone)/boy"));
            seen.Add("clock " + (Obj("Guide_SetClock(Clone)/rightpic") != null));
        }
        foreach (string s in new[] { "Juge duihao1", "Juge cuohao", "nub 99.0%", "nub 0.0%", "pic7 a6", "pic7 7", "boy 7", "boy 3", "clock True", "clock False" })
            Assert.Contains(s, seen);
    }
}
