/*
 * Plays Play(1) to Play(7) at fixed paces and checks each answer's grade picture, the final grade
 * and the score stored under Level plus index plus Score. Per-game helpers read scene state to
 * find the correct input, so the paces alone decide the numbers. Fail tests check several reasons
 * in turn through Lost within one run. GuidesLoopInTheDemo builds each level's demo directly.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Levels 2 to 8 of the level table, StopBomb, ChooseNub, AnswerPhone, BarBecue, BiteFingers,
/// BrushTeeth and ChoosePaper, each played from the picker through ready-go to a graded finish, at
/// a chosen pace so the score formula and the per-answer grade can be checked, and to each fail
/// reason it sets.
/// </summary>
public class Levels2To8Tests : GameTest
{
    /// <summary>The win screen's grade and the score SaveScore kept.</summary>
    static float Won(int level, string grade)
    {
        // Three seconds lets the result screen appear before the grade and the stored score are
        // read.
        Wait(3f);
        Assert.NotNull(Obj("OverScene(Clone)"));
        Assert.Equal(grade, DataManager.Instance.CurrentGrade);
        return PlayerPrefs.GetFloat("Level" + level + "Score");
    }

    /// <summary>
    /// Returns the first active instance of T, or null if there is none.
    /// </summary>
    static T Game<T>() where T : MonoBehaviour { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }

    /// <summary>Which of Grade's perfect/good/common/bad pictures an answer brought up.</summary>
    static string Graded()
    {
        // Single throws unless exactly one picture renders, so every call also asserts that an
        // answer shows one grade.
        return new[] { "prefect", "good", "common", "bad" }.Single(n => Obj("Grade(Clone)/" + n).renderer.enabled);
    }

    static GameObject LitBomb()
    {
        // A bomb counts as lit when its sprite id is 1 and its second child's clip rect y is above
        // -1. The first match is returned, or null.
        foreach (Transform b in Obj("StopBomb(Clone)/bombs").transform)
            if (b.GetComponent<tk2dSprite>().spriteId == 1 && b.GetChild(1).GetComponent<tk2dClippedSprite>().ClipRect.y > -1) return b.gameObject;
        return null;
    }

    [Fact]
    public void StopBombScoresAQuarterOfTheSummedMilliseconds()
    {
        Play(1);
        for (int i = 0; i < 4; i++)
        {
            Until(() => LitBomb() != null);
            string bomb = LitBomb().name;
            Wait(0.56f);                                   // 0.6 s after it lit
            Do("tap " + bomb + "/button");
            Assert.Equal("common", Graded());              // 600 ms: over B (500), within E (750)
        }
        Assert.Equal(600, Won(1, "D"), 0.05);      // 250 × 2.4 s
    }

    [Fact]
    public void StopBombFailsOnAWrongBombATapWithNoneLitAndTooSlow()
    {
        Play(1);
        Until(() => LitBomb() != null);
        // Taps bomb2 when bomb1 is lit and bomb1 otherwise, so the tap is always wrong.
        Do("tap " + (LitBomb().name == "bomb1" ? "bomb2" : "bomb1") + "/button");
        Assert.Equal("点错了…", Lost());
        // No bomb is lit at this point.
        Do("tap bomb5/button");
        Assert.Equal("炸弹还没点燃", Lost());
        Until(() => LitBomb() != null);
        // 1.2 s after lighting with no tap gives the slow reason.
        Wait(1.2f);
        Assert.Equal("手太慢啦！", Lost());
    }

    /// <summary>
    /// Ready means the time text exists and the judge time text has gone.
    /// </summary>
    static bool NubReady() { return Obj("ChooseNub(Clone)/timetext") != null && Obj("ChooseNub(Clone)/judgetimetext") == null; }

    /// <summary>The button under the number the tip asks for: sprite 14 the largest, 13 the smallest.</summary>
    static string RightNub()
    {
        // Example: numbers 4, 9, 2 with sprite 14 pick 9, giving button2. IndexOf takes the first
        // slot holding the pick.
        int[] n = Enumerable.Range(1, 3).Select(i => int.Parse(Text("nubtip" + i + "/nub" + i + "text"))).ToArray();
        int pick = Obj("tipSprite").GetComponent<tk2dSprite>().spriteId == 14 ? n.Max() : n.Min();
        return "button" + (Array.IndexOf(n, pick) + 1);
    }

    [Fact]
    public void ChooseNubScoresTheSummedSecondsTimesTwoHundred()
    {
        Play(2);
        for (int i = 0; i < 5; i++)
        {
            Until(NubReady);
            Wait(1.3f);
            Do("tap " + RightNub());
            Wait(0.6f);
            Assert.Equal("good", Graded());                // 1300 ms: over S (1000), within B (1400)
        }
        Assert.Equal(1300, Won(2, "B"), 0.05);     // 200 × 6.5 s
    }

    [Fact]
    public void ChooseNubFailsOnAWrongPickAndAfterFifteenSeconds()
    {
        Play(2);
        Until(NubReady);
        string right = RightNub();
        // Taps button2 when button1 is right and button1 otherwise, so the tap is always wrong.
        Do("tap " + (right == "button1" ? "button2" : "button1"));
        Assert.Equal("要看仔细哦", Lost());
        // 15.1 s without answering crosses the fifteen-second limit.
        Wait(15.1f);
        Assert.Equal("手速太慢了", Lost());
    }

    [Fact]
    public void AnswerPhoneScoresTheSummedRingTimeTimesTwoHundred()
    {
        Play(3);
        for (int i = 0; i < 5; i++)
        {
            Until(() => Game<AnswerPhone>().isTimeController);
            Wait(0.48f);
            Do("tap PhoneButton");
            Assert.Equal("common", Graded());              // 480 ms: over B (400), within E (650)
        }
        Assert.Equal(480, Won(3, "D"), 0.05);      // 200 × 2.4 s
    }

    [Fact]
    public void AnswerPhoneFailsOnAnAnswerBeforeTheRingAndAfterOneAndAHalfSeconds()
    {
        Play(3);
        // The tap comes before the first ring.
        Do("tap PhoneButton");
        Assert.Equal("还没开始呢！", Lost());
        Wait(5.6f);
        Assert.Equal("手太慢啦！", Lost());
    }

    /// <summary>The row whose lowest skewer holds the number, or, with `other`, a row whose lowest does not.</summary>
    static string Row(int number, bool other = false)
    {
        // Empty rows are skipped. GetChild(0).GetChild(0) is the text on a row's lowest skewer.
        // The != other check flips the match, and the method returns null when no row fits.
        for (int r = 1; r <= 3; r++)
        {
            Transform line = Obj("BarBecue(Clone)/line" + r).transform;
            if (line.childCount > 0 && (line.GetChild(0).GetChild(0).GetComponent<tk2dTextMesh>().text == number.ToString()) != other) return "button" + r;
        }
        return null;
    }

    [Fact]
    public void BarBecueScoresTheSecondsToTakeAllFifteenInOrder()
    {
        Play(4);
        for (int n = 1; n <= 15; n++)
        {
            // Fifteen waits of 0.36 s make 5.4 s, which lands in the 5.5 to 6 s window once the
            // tap steps are added.
            Wait(0.36f);
            Do("tap " + Row(n));
        }
        float shown = float.Parse(Text("timee"));
        Assert.InRange(shown, 5.5f, 6f);
        // The stored score equals the seconds shown.
        Assert.Equal(shown, Won(4, "C"), 0.05);
    }

    [Fact]
    public void BarBecueFailsOnAWrongSkewerAndAfterEightSeconds()
    {
        Play(4);
        Do("tap " + Row(1, true));
        Assert.Equal("选错喽！", Lost());
        Func<int, bool> empty = r => Obj("BarBecue(Clone)/line" + r).transform.childCount == 0;
        // Skewers are taken in number order until some row is empty.
        for (int n = 1; !Enumerable.Range(1, 3).Any(empty); n++)
        {
            Do("tap " + Row(n));
            Wait(0.36f);
        }
        Do("tap button" + Enumerable.Range(1, 3).First(empty));   // a row whose five are all taken
        Assert.Equal("选错喽！", Lost());
        Wait(8.1f);
        Assert.Equal("手太慢啦", Lost());
    }

    static void ToothDrops()
    {
        // The finger is held and the countdown is waited out from 3 to 1, with the finger still
        // down.
        Do("down FingerButton");
        Until(() => Text("BiteFingers(Clone)/num") == "3");
        Until(() => Text("BiteFingers(Clone)/num") == "1");
    }

    [Fact]
    public void BiteFingersScoresTheMeanReleaseMilliseconds()
    {
        Play(5);
        for (int i = 0; i < 3; i++)
        {
            ToothDrops();
            Wait(0.36f);
            // The finger is released 0.36 s after the count reaches 1.
            Do("up FingerButton");
            Assert.Equal("common", Graded());              // 360 ms: over B (310), within E (430)
            Wait(1.5f);
        }
        Assert.Equal(360, Won(5, "D"), 0.05);      // 1000 × 1.08 s / 3
    }

    [Fact]
    public void BiteFingersFailsOnLettingGoInTheCountdownAndOnHoldingOn()
    {
        Play(5);
        // Letting go 1.5 s in falls inside the countdown.
        Do("down FingerButton");
        Wait(1.5f);
        Do("up FingerButton");
        Assert.Equal("太早了，别害怕！", Lost());
        ToothDrops();
        // Holding for 0.6 s past 1 without letting go.
        Wait(0.6f);
        Assert.Equal("哎呀，咬到手指了", Lost());
    }

    [Fact]
    public void BrushTeethScoresTheSecondsToSwatSixBugs()
    {
        Play(6);
        BrushTeeth game = Game<BrushTeeth>();
        int brush = 0;
        for (int round = 0; round < 6; round++)
        {
            Wait(1.4f);
            // The bug, less the offset (0, 0.5, -0.01), must lie within 0.01 of exactly one of the
            // eight tooth transforms.
            Vector3 bug = Obj("worm").transform.position - new Vector3(0, 0.5f, -0.01f);
            int worm = Enumerable.Range(0, 8).Single(i => Vector3.Distance(game.wenziTrans[i].position, bug) < 0.01f);
            // right is the forward distance mod 8 from the brush to the bug, and the shorter way
            // is taken. Example: brush 1 and bug 7 give right 6, so two taps of button1.
            int right = (worm - brush + 8) % 8;
            for (int k = 0; k < (right <= 4 ? right : 8 - right); k++) Do(right <= 4 ? "tap button3" : "tap button1");
            brush = worm;
            Do("tap button2");
            Wait(0.12f);
            Assert.Equal("good", Graded());                // about 1.6 s × 5: over S (7), within B (9)
            Wait(0.5f);
        }
        float shown = float.Parse(Text("timetext"));
        // Six rounds of about 1.6 s each land between 9 and 10 s.
        Assert.InRange(shown, 9f, 10f);
        Assert.Equal(shown, Won(6, "C"), 0.05);
    }

    [Fact]
    public void BrushTeethFailsOnAMissAndAfterTwentySeconds()
    {
        Play(6);
        Do("tap button2");                                 // the brush starts on tooth 0, the bug never does
        Assert.Equal("拍错了！", Lost());
        Wait(20.1f);
        Assert.Equal("手太慢啦", Lost());
    }

    static void SortPapers(float pace)
    {
        for (int i = 0; i < 39; i++)
        {
            Wait(pace);
            // The front paper's sprite id minus 4 is the number of its button.
            Do("tap button" + (Obj("allpapers").transform.GetChild(0).GetComponent<tk2dSprite>().spriteId - 4));
        }
    }

    [Fact]
    public void ChoosePaperScoresTheSecondsToSortTheStack()
    {
        Play(7);
        SortPapers(0.4f);
        float shown = float.Parse(Text("timetext"));
        Assert.InRange(shown, 16f, 18f);
        Assert.Equal(shown, Won(7, "C"), 0.05);
    }

    [Fact]
    public void ChoosePaperOnlyLocksOnAWrongPickAndLosesWithAnF()
    {
        Play(7);
        int front = Obj("allpapers").transform.GetChild(0).GetComponent<tk2dSprite>().spriteId;
        // (front-4)%3+1 always names a different button from front-4, for front-4 from 1 to 3.
        Do("tap button" + ((front - 4) % 3 + 1));
        // The boy shows sprite 4 after a wrong pick.
        Assert.Equal(4, Obj("boy").GetComponent<tk2dSprite>().spriteId);
        Do("tap button" + (front - 4));                    // locked for 0.4 s
        // The front paper is unchanged, so the correct tap made during the lock is ignored.
        Assert.Equal(front, Obj("allpapers").transform.GetChild(0).GetComponent<tk2dSprite>().spriteId);
        // 26 s pass with no loss screen: waiting alone brings no loss.
        Wait(26f);
        Assert.Null(Obj("Lose(Clone)"));
        // Fast sorting after the long wait still ends with grade F and its fail text.
        SortPapers(0.02f);
        Wait(6f);
        Assert.Equal("F", DataManager.Instance.CurrentGrade);
        Assert.Equal("得了F，再来一次吧！", Text("FailText"));
    }

    [Fact]
    public void GuidesLoopInTheDemo()
    {
        ToPicker();
        for (int level = 1; level <= 7; level++)
        {
            DataManager.Instance.SetCurrentLevel(level);
            // The demo is built directly for each index, and after 10 s the guide named in
            // Scenes.Guides must exist.
            GameObject demo = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("LevelDemo"));
            Wait(10f);
            Assert.NotNull(Obj(Scenes.Guides[level] + "(Clone)"));
            // It is destroyed before the next index, so only one demo is ever present.
            UnityEngine.Object.Destroy(demo);
            Wait(0.1f);
        }
    }
}
