using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>DataManager's rules: grades in both directions, records, unlocks by S grades.</summary>
public class GradingTests : GameTest
{
    static string Grade(int level, float score)
    {
        DataManager.Instance.SetCurrentLevel(level);
        DataManager.Instance.SaveScore(score);
        return DataManager.Instance.CurrentGrade;
    }

    [Fact]
    public void LowerIsBetterWhenSIsBelowA()
    {
        ToTitle();
        // PokeBalloon: S 1000, A 1200 ... E 2300 (ms).
        Assert.Equal("S", Grade(0, 1000));
        Assert.Equal("A", Grade(0, 1001));
        Assert.Equal("E", Grade(0, 2300));
        Assert.Equal("F", Grade(0, 2301));
        Assert.Equal("<=", DataManager.Instance.Operator);

        // A device whose locale writes decimals with a comma reads the table's 4.5 the same.
        CultureInfo device = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            GameSetup.Boot(null, 7);
            ToTitle();
            // BarBecue: S 4.5, A 5 (s).
            Assert.Equal("S", Grade(4, 4.5f));
            Assert.Equal("A", Grade(4, 4.6f));
        }
        finally { CultureInfo.CurrentCulture = device; }
    }

    [Fact]
    public void HigherIsBetterWhenSIsAboveA()
    {
        ToTitle();
        // StackCake: S 88, A 84 ... E 60 (%).
        Assert.Equal("S", Grade(10, 90));
        Assert.Equal("B", Grade(10, 80));
        Assert.Equal("E", Grade(10, 60));
        Assert.Equal("F", Grade(10, 59.9f));
        Assert.Equal(">=", DataManager.Instance.Operator);
        Assert.Contains("FailLevel level_11", Umeng.AnalyticsService.Events);
        Assert.Contains("FinishLevel level_11", Umeng.AnalyticsService.Events);
    }

    [Fact]
    public void ANewRecordMustBeatBothStoredGrades()
    {
        ToTitle();
        PlayerPrefs.SetString("Level0OldGrade", "B");
        Grade(0, 1500);                                  // C: worse than B
        Assert.False(PlayerPrefsX.GetBool("Level0NewRecord"));
        Assert.Equal("", PlayerPrefs.GetString("Level0NewGrade"));
        Grade(0, 1100);                                  // A beats B
        Assert.True(PlayerPrefsX.GetBool("Level0NewRecord"));
        Assert.Equal("A", PlayerPrefs.GetString("Level0NewGrade"));
        PlayerPrefsX.SetBool("Level0NewRecord", false);
        Grade(0, 1100);                                  // A again: a tie is no record
        Assert.False(PlayerPrefsX.GetBool("Level0NewRecord"));
    }

    [Fact]
    public void SGradesUnlockLevelsByTheirRequest()
    {
        ToTitle();
        Assert.True(PlayerPrefsX.GetBool("Level0Unlock"));
        Assert.True(PlayerPrefsX.GetBool("Level1Unlock"));
        Assert.False(PlayerPrefsX.GetBool("Level2Unlock"));      // needs 1 S
        Grade(0, 900);
        Assert.Equal(1, DataManager.Instance.S_Num);
        Assert.True(PlayerPrefsX.GetBool("Level2Unlock"));
        Assert.True(PlayerPrefsX.GetBool("Level2NewUnlock"));
        Assert.False(PlayerPrefsX.GetBool("Level3Unlock"));      // needs 2 S
        Grade(0, 800);                                           // the same level counts once
        Assert.False(PlayerPrefsX.GetBool("Level3Unlock"));
        Grade(1, 300);
        Assert.True(PlayerPrefsX.GetBool("Level3Unlock"));
    }
}
