using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game afresh through the Player's scenes and prefabs, with prefs in memory,
/// and drives it with the Player's typed commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Commands.Output = line => EngineHost.LogLines.Add(line);
        EngineHost.LogSink = null;
        GameSetup.Boot(null, 7);
    }

    /// <summary>No script threw while the test ran.</summary>
    public virtual void Dispose()
    {
        Assert.Empty(EngineHost.Exceptions);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Commands.Run(c);
    }

    protected static void Wait(float seconds) { EngineHost.Run(seconds); }

    protected static GameObject Obj(string name) { return Commands.Find(name); }

    protected static string Text(string name)
    {
        GameObject go = Commands.Find(name);
        return go == null ? null : go.GetComponent<tk2dTextMesh>().text;
    }

    protected static bool Logged(string text) { return EngineHost.LogLines.Exists(l => l.Contains(text)); }

    /// <summary>From the loading screen to the title.</summary>
    protected static void ToTitle() { Wait(2.5f); }

    /// <summary>From the loading screen to the level picker.</summary>
    protected static void ToPicker()
    {
        ToTitle();
        Do("tap StartButton");
        Wait(1.5f);
    }

    /// <summary>From boot to the level's GameStart: the picker on the level, its card, the introduction and demo, ready-go.</summary>
    protected static void Play(int level)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        PlayerPrefsX.SetBool("Level" + level + "Unlock", true);
        ToPicker();
        Do("tap StartButton");
        ThroughDemo();
    }

    protected static void ThroughDemo()
    {
        Wait(7.2f);
        Do("tap StartButton");
        Until(() => Obj("readyGo(Clone)") == null);      // ready-go has raised GameStart
    }

    /// <summary>The lose screen's reason; then its Restart plays the level again.</summary>
    protected static string Lost(bool restart = true)
    {
        Wait(4f);
        string reason = Text("FailText");
        if (restart)
        {
            Do("tap RestartButton");
            ThroughDemo();
        }
        return reason;
    }

    /// <summary>A first run on a new prefs file, quit, then the next start on that file.</summary>
    protected static void QuitAndStartAgain(Action firstRun, Action nextRun)
    {
        string file = Path.GetTempFileName();
        File.Delete(file);
        try
        {
            GameSetup.Boot(file, 7);
            firstRun();
            EngineHost.SendApplicationQuit();
            GameSetup.Boot(file, 7);
            nextRun();
        }
        finally { File.Delete(file); }
    }

    protected static void Until(Func<bool> condition, int frames = 1000)
    {
        for (int i = 0; i < frames && !condition(); i++) EngineHost.Step();
        Assert.True(condition());
    }
}
