using UnityEngine;

/// <summary>
/// The two scenes of the build: Loading (index 0), which loads Game, and Game, which holds the
/// objects the scripts expect to find already there.
/// </summary>
public static class Scenes
{
    /// <summary>The level prefabs under Level/, one per level in the level table's order.</summary>
    public static readonly string[] Levels =
    {
        "PokeBalloon", "StopBomb", "ChooseNub", "AnswerPhone", "BarBecue", "BiteFingers", "BrushTeeth",
        "ChoosePaper", "ChoosePic", "SetClock", "StackCake", "charge", "Drum", "GoldenFingers"
    };

    /// <summary>The guide of each level under Guide/; GoldenFingers has no guide script, so a blank one.</summary>
    public static readonly string[] Guides =
    {
        "Guide_PokeBalloon", "GuideBomb", "Guide_ChooseNub", "Guide_AnswerPhone", "Guide_Barbecue", "Guide_BiteFingers",
        "Guide_BrushTeeth", "Guide_ChoosePaper", "Guide_CHoosePic", "Guide_SetClock", "Guide_StackCake", "Guide_charge",
        "Beatboy", "Guide_GoldenFingers"
    };

    /// <summary>The Dialog/ prefabs in MoveType order.</summary>
    public static readonly string[] Dialogs =
    {
        "useKey", "buyKey", "buyKey_E", "buyManualvalue", "buyManualvalue_E", "buyNextLevel", "buyMaxhealth",
        "Gift_shouChong", "Gift_chaozhi", "Gift_changwan", "GiveKey"
    };

    public static void Register()
    {
        EngineHost.RegisterScene("Loading", Loading);
        EngineHost.RegisterScene("Game", Game);
    }

    static void Camera()
    {
        GameObject camera = Build.Obj("Main Camera", null, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<tk2dCamera>();
        camera.AddComponent<CameraController>();
    }

    static void Loading()
    {
        Camera();
        Build.Script<Loading>(Build.Obj("Loading"), l =>
        {
            l.LoadingBarBG.transform.localScale = new Vector3(4, 0.3f, 1);
            l.ProgressPoint.transform.localPosition = new Vector3(0, -1, 0);
        });
    }

    static void Game()
    {
        Camera();
        Build.Script<DataManager>(Build.Obj("DataManager"), d => d.limitLoseTimes = 3);
        Build.Script<SoundManager>(Build.Obj("SoundManager"), s =>
        {
            s.BgMusic.clip = Build.Clip("bgmusic");
            s.ButtonSound = Build.Clip("button_click");
        });
        Build.Obj("SceneManager").AddComponent<SceneManager>();
        Build.Obj("GameControl").AddComponent<GameControl>().GameLevelStr = (string[])Levels.Clone();
        Build.Obj("DialogManager").AddComponent<DialogManager>().DialogStr = (string[])Dialogs.Clone();
        Build.Obj("EasySDK").AddComponent<EasySDK>();
        Build.Obj("_data").AddComponent<_data>();
        Build.Obj("UmengManager").AddComponent<UmengManager>();
        Build.Obj("tk2dUIAudioManager").AddComponent<tk2dUIAudioManager>();
    }
}
