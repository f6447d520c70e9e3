/*
 * Plays the game end to end through the shared GameTest helpers and checks the results in scene
 * objects, PlayerPrefs, and the analytics and activity doubles. Tests reach the title or the
 * picker with ToTitle or ToPicker. StartFirstLevel and Answer then play level 0's balloon game,
 * reading the formula and the balloon numbers off the screen to choose a tap. Stamina reads the
 * stamina store directly, so each test can check what a start, restart or next charges. Every one
 * of these costs one from the default of 20.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>From the loading screen through the title, picker, a level and its result.</summary>
public class FlowTests : GameTest
{
    /// <summary>
    /// 20 is the fallback when the key is unset. It matches the full 20/20 shown on the picker and
    /// the maxhealth checked at boot.
    /// </summary>
    static int Stamina { get { return PlayerPrefs.GetInt("manualvalue", 20); } }

    /// <summary>From the picker's card into level 0: introduction, demo, start, ready-go.</summary>
    static void StartFirstLevel()
    {
        // This charges one stamina, as the start test asserts, so callers continue at 19.
        Do("tap StartButton");
        ThroughDemo();
    }

    /// <summary>The balloon whose number is not one of the two that add up to the formula's.</summary>
    static string Balloon(bool odd)
    {
        // Exactly two balloons sum to the formula's number. The loop looks for the index i whose
        // neighbours (i+1)%3 and (i+2)%3 are that pair. With odd it returns i, the balloon outside
        // the pair, and otherwise (i+1)%3, a balloon inside it. Example: numbers 3, 5, 7 with
        // formula 12. At i=0, 5+7=12, so odd gives leftButton and not odd gives middleButton.
        string[] names = { "left", "middle", "right" };
        // int.Parse throws unless the text is a plain integer, so this must only run once a
        // question is open.
        int total = int.Parse(Text("formula/para"));
        int[] n = names.Select(s => int.Parse(Text(s + "_balloon/num"))).ToArray();
        for (int i = 0; i < 3; i++)
            if (n[(i + 1) % 3] + n[(i + 2) % 3] == total) return names[odd ? i : (i + 1) % 3] + "Button";
        // When no pair matches, the caller's command becomes "tap " with no name.
        return null;
    }

    /// <summary>Answers the balloon questions, each after half a second.</summary>
    static void Answer(int questions, bool right = true)
    {
        for (int q = 0; q < questions; q++)
        {
            // Steps the engine until the game opens a question (isTimeController), giving up after
            // 200 steps. The 0.5 s that follows is therefore timed from the opening, and that
            // timing is what earns the S grade asserted later.
            for (int i = 0; i < 200 && !Obj("PokeBalloon(Clone)").GetComponent<PokeBalloon>().isTimeController; i++) EngineHost.Step();
            Wait(0.5f);
            // right is passed as odd, so the correct answer is the balloon outside the summing
            // pair, and false taps one inside it.
            Do("tap " + Balloon(right));
            Wait(0.5f);
        }
    }

    [Fact]
    public void BootCountsUpTheLoadingThenShowsTheTitle()
    {
        // Half a second in, the percent must lie strictly between 0 and 100. TrimEnd strips the
        // sign before parsing.
        Wait(0.5f);
        int progress = int.Parse(Text("progressPercent").TrimEnd('%'));
        Assert.InRange(progress, 1, 99);
        Wait(2f);
        // After 2.5 s in all, the loading object is gone and the title's start button exists.
        Assert.Null(Obj("Loading"));
        Assert.NotNull(Obj("TitleScenes(Clone)/StartButton"));
        // Boot also logs an analytics event, sets the activity's share title, and leaves maxhealth
        // at the same 20 as the stamina default.
        Assert.Contains("agent init", Umeng.AnalyticsService.Events);
        Assert.Equal("分享标题", Android.UnityPlayer.currentActivity.ShareTitle);
        Assert.Equal(20, _data.maxhealth);
    }

    [Fact]
    public void TitleOpensThePickerAndBackAndEscapeQuits()
    {
        ToPicker();
        Assert.Null(Obj("TitleScenes(Clone)"));
        // Full stamina shows as current/max.
        Assert.Equal("20/20", Text("ManualValue_NumText"));
        Do("tap BackTitle");
        Assert.NotNull(Obj("TitleScenes(Clone)"));
        Assert.Null(Obj("LevelSelect(Clone)"));
        // Half a second is longer than the 0.3 s a title visit must last to count. Returning from
        // the picker makes the second visit, which gets a gift.
        Wait(0.5f);
        Do("key Escape");                        // the second visit's gift is open: no quit
        Assert.False(EngineHost.QuitRequested);
        Wait(1f);
        Do("tap CloseButton");                   // the value gift that follows it
        Wait(1f);
        // With every dialog closed, Escape on the title requests quit.
        Do("key Escape");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void EverySecondTitleVisitOffersAGift()
    {
        ToTitle();
        // On the first visit there is no gift-tagged object.
        Assert.Null(GameObject.FindWithTag("gift"));
        // Start then back makes visit two, an even visit, which gets a gift.
        Do("tap StartButton", "tap BackTitle");
        Wait(0.5f);
        Assert.NotNull(Obj("Gift_shouChong(Clone)"));
        Do("tap CloseButton");
        Wait(0.5f);
        Assert.NotNull(Obj("Gift_chaozhi(Clone)"));      // closing the first-purchase offer shows the value offer
        // The first-purchase offer is marked as bought before visit four, so only the value offer
        // should appear then.
        PlayerPrefsX.SetBool("HasBuyGift_shouChong", true);
        Do("tap CloseButton");
        Wait(0.5f);
        Do("tap StartButton", "tap BackTitle");   // a visit counts once it has lasted 0.3 s
        Wait(0.5f);
        // This round trip is visit four, the next even one.
        Do("tap StartButton", "tap BackTitle");
        Wait(0.5f);
        Assert.NotNull(Obj("Gift_chaozhi(Clone)"));      // once bought, the value offer alone
        Assert.Null(Obj("Gift_shouChong(Clone)"));
    }

    [Fact]
    public void PickerBrowsesLevelsWithArrowsAndSwipesBetweenTheEnds()
    {
        ToPicker();
        // The first card has no left arrow.
        Assert.False(SelectControl.instance.LeftButton.gameObject.activeSelf);
        // CurrentDays shows CurrentLevel plus one, so index 0 reads 1.
        Assert.Equal("1", Text("CurrentDays"));
        Do("tap RightButton");
        Wait(0.3f);
        Assert.Equal("2", Text("CurrentDays"));
        Do("drag 1 0.5 -1 0.5");                  // swipe left: next level
        Wait(0.3f);
        Assert.Equal("3", Text("CurrentDays"));
        // The card at index 2 shows its need text and the locked head sprite.
        Assert.Equal("需要 1S", Text("Need_S_Text"));
        Assert.Equal("Level_2_Lock", Obj("LevelImg(Clone)/headSprite").GetComponent<tk2dSprite>().spriteName);
        Do("drag -1 0.5 1 0.5");                  // swipe right: back
        Wait(0.3f);
        Assert.Equal("2", Text("CurrentDays"));
        // From index 1, thirteen taps reach index 14, shown as day 15, the last card.
        for (int i = 0; i < 13; i++) { Do("tap RightButton"); Wait(0.3f); }
        Assert.Equal(14, SelectControl.instance.CurrentLevel);
        Assert.False(SelectControl.instance.RightButton.gameObject.activeSelf);
        // The last card uses the end sprite and hides the right arrow.
        Assert.Equal("Level_End", Obj("LevelImg(Clone)/headSprite").GetComponent<tk2dSprite>().spriteName);
        Do("drag 1 0.5 -1 0.5");                  // nothing after the last
        Wait(0.3f);
        Assert.Equal(14, SelectControl.instance.CurrentLevel);
    }

    [Fact]
    public void UnlockingGivesAFreeKeyOnceThenUsesKeysAndShakesWhenThePreviousIsLocked()
    {
        ToPicker();
        Do("tap RightButton");
        Wait(0.3f);
        Do("tap RightButton");
        Wait(0.3f);
        Do("tap RightButton");                   // level 3: level 2 is still locked
        Wait(0.3f);
        // While the previous level is locked, unlocking opens no dialog and only shakes the lock
        // sprite, so its z angle is nonzero straight after.
        Do("tap UnLockButton");
        Assert.Null(GameObject.FindWithTag("dialog"));
        Assert.NotEqual(0f, Obj("LevelImg(Clone)/LockSprite").transform.eulerAngles.z);
        Do("tap LeftButton");
        Wait(0.3f);
        Do("tap UnLockButton");                  // level 2: a free key, once
        Assert.NotNull(Obj("GiveKey(Clone)"));
        Do("tap ConfirmButton");
        Wait(2f);
        // Confirming the free key leaves one key in store.
        Assert.Equal("1", Text("Keys_NumText"));
        // With a key in hand, unlocking asks to spend it.
        Do("tap UnLockButton");
        Assert.NotNull(Obj("useKey(Clone)"));
        Do("tap ConfirmButton");
        Wait(2.5f);
        // Spending it stores Level2Unlock for index 2, leaves zero keys and opens the lock sprite.
        Assert.True(PlayerPrefsX.GetBool("Level2Unlock"));
        Assert.Equal("0", Text("Keys_NumText"));
        Assert.Equal("LockOpen", Obj("LevelImg(Clone)/LockSprite").GetComponent<tk2dSprite>().spriteName);
        Do("tap RightButton");
        Wait(0.3f);
        Do("tap UnLockButton");                  // no key left, free key used: buy keys
        Assert.NotNull(Obj("buyKey(Clone)"));
    }

    [Fact]
    public void StartingALevelSpendsStaminaAndShowsTheIntroductionThenTheDemo()
    {
        ToPicker();
        Do("tap StartButton");
        // The start tap charges stamina at once, from 20 to 19.
        Assert.Equal(19, Stamina);
        Wait(0.6f);
        Assert.Equal("第 1 天", Text("introduction(Clone)/days"));
        // Texts are compared with the first entry of the level table rather than with literals.
        GameData level = GameDataInit.Instance.gameData[0];
        Assert.Equal(level.NameText2, Text("introduction(Clone)/Text2"));
        Wait(3.5f);
        // The demo shows level 0's S and E thresholds.
        Assert.Equal("1000 毫秒", Text("S_ScoreText"));
        Assert.Equal("2300 毫秒", Text("E_ScoreText"));
        Assert.Equal(level.LevelIntroduce, Text("introductionText"));
        Assert.NotNull(Obj("Guide_PokeBalloon(Clone)"));
        // The demo's start button is disabled at first and enabled 3.2 s later, so ThroughDemo has
        // to wait for it.
        Assert.False(Obj("LevelDemo(Clone)/StartButton").GetComponent<tk2dUIItem>().enabled);
        Wait(3.2f);
        Assert.True(Obj("LevelDemo(Clone)/StartButton").GetComponent<tk2dUIItem>().enabled);
    }

    [Fact]
    public void PokeBalloonPlayedToAGradedFinishAndTheCardShowsTheNewGradeAndUnlock()
    {
        ToPicker();
        StartFirstLevel();
        // Ten questions, each answered 0.5 s after it opens.
        Answer(10);
        Wait(2f);
        Assert.NotNull(Obj("OverScene(Clone)"));
        Assert.Equal("S", DataManager.Instance.CurrentGrade);   // about 0.5 s a balloon
        Assert.Contains("FinishLevel level_1", Umeng.AnalyticsService.Events);
        Wait(3f);
        // After 3 s of result animation the S letter renders and Next is shown.
        Assert.True(Obj("OverScene(Clone)/letter/letter_S").renderer.enabled);
        Assert.True(Obj("OverScene(Clone)/NextButton").activeSelf);
        Transform shine = Obj("OverScene(Clone)/Shine").transform;   // the S win's flash
        // The exploer child is scaled to 4, and bg1 and bg2 alternate: they differ now, and bg1
        // flips within 0.1 s.
        Assert.Equal(new Vector3(4, 4, 4), shine.Find("exploer").localScale);
        bool bg1 = shine.Find("bg1").renderer.enabled;
        Assert.NotEqual(bg1, shine.Find("bg2").renderer.enabled);
        Wait(0.1f);
        Assert.NotEqual(bg1, shine.Find("bg1").renderer.enabled);
        Do("tap MenuButton");
        Wait(1f);
        // Back on the picker, the card shows the new grade and the S count reads 1.
        Assert.Equal("grade_S", Obj("LevelImg(Clone)/NewGradeSprite").GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("1", Text("S_NumText"));
        Do("tap RightButton");
        Wait(0.3f);
        Do("tap RightButton");                   // level 2, unlocked by the S
        // After 1.5 s the unlocked head sprite shows and Level2NewUnlock reads false.
        Wait(1.5f);
        Assert.Equal("Level_2_Unlock", Obj("LevelImg(Clone)/headSprite").GetComponent<tk2dSprite>().spriteName);
        Assert.False(PlayerPrefsX.GetBool("Level2NewUnlock"));
    }

    [Fact]
    public void ABalloonCountsOnlyOnAnOpenQuestionAndOnlyOnce()
    {
        ToPicker();
        StartFirstLevel();
        PokeBalloon game = Obj("PokeBalloon(Clone)").GetComponent<PokeBalloon>();
        Do("tap leftButton", "tap middleButton", "tap rightButton");   // the digits still flicker
        Wait(1f);
        // A second after the early taps, isRun is still false.
        Assert.False(game.isRun);
        for (int q = 0; q < 5; q++)
        {
            Until(() => game.isTimeController);
            string right = Balloon(true);
            // The right balloon is tapped twice, yet it must count as one answer.
            Do("tap " + right, "tap " + right);
            Wait(0.5f);
        }
        Wait(2f);
        Assert.Null(Obj("OverScene(Clone)"));              // five answers, each tapped twice
        // Five more answers bring the total to ten, which ends the level.
        Answer(5);
        Wait(2f);
        Assert.NotNull(Obj("OverScene(Clone)"));
    }

    [Fact]
    public void AWrongBalloonLosesWithItsReasonAndLossesAreCounted()
    {
        ToPicker();
        StartFirstLevel();
        // One tap inside the summing pair.
        Answer(1, false);
        Wait(3f);
        Assert.Equal("选错了！", Text("Lose_boy(Clone)/FailText"));
        Assert.Contains("FailLevel level_1", Umeng.AnalyticsService.Events);
        // The loss count for index 0 becomes 1.
        Assert.Equal(1, DataManager.Instance.GetLoseTimes(0));
        Do("tap RestartButton");
        // Restart charges again: 20, minus the start, minus this, leaves 18.
        Assert.Equal(18, Stamina);
        Assert.NotNull(Obj("Introduction(Clone)"));
        // 7.2 s covers the introduction and the demo until its start button is enabled.
        Wait(7.2f);
        Do("tap StartButton");
        Wait(1.6f);
        Answer(1, false);
        Wait(3f);
        Do("tap MenuButton");
        Assert.NotNull(Obj("LevelSelect(Clone)"));
    }

    [Fact]
    public void AtTheLossLimitWithTheNextLevelLockedTheNextLevelIsOffered()
    {
        ToTitle();
        // Index 1 is current and Level2Unlock is false, so the next level is locked.
        DataManager.Instance.SetCurrentLevel(1);
        PlayerPrefsX.SetBool("Level2Unlock", false);
        // Three loss screens are built directly, without playing the level.
        for (int i = 0; i < 3; i++)
        {
            DataManager.Instance.FailIntroduce = "太慢了";
            Object.Instantiate(Resources.Load("Lose_boy"));
            LoseBoy.Instance.ShowFailText();
        }
        // At the limit the next level is offered, and the loss count for index 1 resets to 0.
        Assert.NotNull(Obj("buyNextLevel(Clone)"));
        Assert.Equal(0, DataManager.Instance.GetLoseTimes(1));
        // With one key in store, Confirm spends it instead of buying.
        PlayerPrefs.SetInt("keys", 1);
        Do("tap ConfirmButton");                 // a key unlocks the next level
        Assert.True(PlayerPrefsX.GetBool("Level2Unlock"));
        Assert.Equal(0, PlayerPrefs.GetInt("keys"));
    }

    [Fact]
    public void PauseFreezesContinueResumesRestartAndMenuFollowTheStaminaRules()
    {
        ToPicker();
        StartFirstLevel();
        Do("tap PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Obj("PauseRestart(Clone)/PausePanel").activeSelf);
        Do("tap ContinueButton");
        Assert.Equal(1f, Time.timeScale);
        Do("key Escape");
        Assert.Equal(0f, Time.timeScale);
        Do("tap PauseRestartButton");            // restart from the pause menu: one stamina, the introduction again
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(18, Stamina);
        Assert.NotNull(Obj("Introduction(Clone)"));
        Wait(1f);
        // A second into the introduction, the old game object is gone.
        Assert.Null(Obj("PokeBalloon(Clone)"));
        // 7.2 s in all, the same as after a restart from the loss screen.
        Wait(6.2f);
        Do("tap StartButton");
        Wait(1.6f);
        // Stamina is emptied just before Restart.
        PlayerPrefs.SetInt("manualvalue", 0);
        Do("tap RestartButton");                 // no stamina: pause and offer stamina, refused
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Obj("buyManualvalue(Clone)"));
        // Confirm closes the offer without paying, and stamina stays 0.
        Do("tap ConfirmButton");
        Wait(0.5f);
        Assert.Null(GameObject.FindWithTag("dialog"));
        Assert.Equal(0, Stamina);
        Do("tap MenuButton");
        // Menu restores the time scale and returns to the picker, and the game object is gone 2 s
        // later.
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Obj("LevelSelect(Clone)"));
        Wait(2f);
        Assert.Null(Obj("PokeBalloon(Clone)"));
    }

    [Fact]
    public void WinsNextNeedsTheNextLevelUnlockedAndOneStamina()
    {
        ToPicker();
        StartFirstLevel();
        Answer(10);
        Wait(5f);
        // Level1Unlock guards Next from index 0, so clearing it brings up the offer.
        PlayerPrefsX.SetBool("Level1Unlock", false);
        Do("tap NextButton");
        Assert.NotNull(Obj("buyNextLevel(Clone)"));
        Do("tap CloseButton");
        Wait(0.5f);
        PlayerPrefsX.SetBool("Level1Unlock", true);
        Do("tap NextButton");
        // Next moves to index 1, day 2, and costs one stamina: 20, then 19 at the start, then 18
        // now.
        Assert.Equal(1, DataManager.Instance.GetCurrentLevel());
        Assert.Equal(18, Stamina);
        Assert.Equal("第 2 天", Text("Introduction(Clone)/days"));
    }

    [Fact]
    public void WithNoStaminaTheCardsStartOffersStaminaWhichClosesUnpaid()
    {
        ToPicker();
        PlayerPrefs.SetInt("manualvalue", 0);
        // With no stamina, Start opens the offer instead of the introduction.
        Do("tap StartButton");
        Assert.NotNull(Obj("buyManualvalue(Clone)"));
        Assert.Null(Obj("introduction(Clone)"));
        Do("tap ConfirmButton");
        Wait(0.5f);
        Assert.Null(GameObject.FindWithTag("dialog"));
        // Confirm records exactly one order with paycode_11 on the activity. Stamina stays 0, so
        // the order is unpaid.
        Assert.Equal(new[] { EasySDK.paycode_11 }, Android.UnityPlayer.currentActivity.Orders);
        Assert.Equal(0, Stamina);
    }
}
