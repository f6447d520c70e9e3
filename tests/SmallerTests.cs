/*
 * Exercises small scripts one at a time, mostly by spawning a prefab into the title scene,
 * stepping time with Wait or Until, and reading log lines or component state. Count matches whole
 * log lines exactly, so the messenger checks depend on the listener's log format. The setter and
 * Spine timeline tests build their objects directly without a scene. The screen size is changed
 * only inside try/finally, so later tests run at 1080 x 1920 again.
 */
using System;
using System.Linq;
using Spine;
using UnityEngine;
using Xunit;

/// <summary>The smaller scripts: messenger, input, pause and restart, pause and quit text, screen cut, setters, Spine timelines,
/// camera fit, typewriter, decorations.</summary>
public class SmallerTests : GameTest
{
    /// <summary>
    /// Exact whole-line matches over every line logged so far.
    /// </summary>
    static int Count(string line) { return EngineHost.LogLines.Count(l => l == line); }

    [Fact]
    public void MessageSenderBroadcastsOnTimeAndTheHelperClearsListenersOnLoad()
    {
        ToTitle();
        Do("spawn MessageSender");
        // The first broadcast lands between 0.9 and 1.1 s after spawn, Scene03's by 2.1 s and
        // Scene04's between 4.9 and 5.1 s, the last carrying -2 as its delay.
        Wait(0.9f);
        Assert.Equal(0, Count("switchScene Scene02"));
        Wait(0.2f);
        Assert.Equal(1, Count("switchScene Scene02"));
        Wait(1f);
        Assert.Equal(1, Count("switchSceneDelay Scene03 2"));
        Wait(2.8f);
        Assert.Equal(0, Count("switchSceneDelay Scene04 -2"));
        Wait(0.2f);
        Assert.Equal(1, Count("switchSceneDelay Scene04 -2"));

        // Without the helper, a reload leaves the old listeners: a new sender's message reaches two.
        Do("spawn Restart", "tap Restart(Clone)", "spawn MessageSender");
        Wait(1.1f);
        Assert.Equal(3, Count("switchScene Scene02"));

        // With it, every load clears them, and the helper itself survives the load.
        Do("spawn MessengerHelper", "spawn Restart", "tap Restart(Clone)");
        // With the helper spawned, the reload leaves no switchScene entry in eventTable.
        Assert.False(Messenger.eventTable.ContainsKey("switchScene"));
        Assert.NotNull(Obj("MessengerHelper(Clone)"));
        Do("spawn MessageSender");
        Wait(1.1f);
        // Only the new listener remains: 3 + 1 = 4.
        Assert.Equal(4, Count("switchScene Scene02"));
    }

    [Fact]
    public void UserInputRaisesTouchEventsOnlyWhileInputIsAccepted()
    {
        ToTitle();
        Do("spawn UserInput");
        UserInput input = UserInput.Instance;
        int downs = 0, ups = 0;
        input.touchDown += () => downs++;
        input.touchUp += () => ups++;

        // Input starts off, so a mouse press raises no touchDown.
        Do("keydown Mouse0");
        Assert.Equal(0, downs);
        Assert.True(input.TouchingDown);   // the mouse path tracks the press even while input is off
        Assert.True(ups > 0);              // with input off a release is raised every frame
        // A touch beginning while input is off raises nothing either.
        EngineHost.AddTouch(new Touch(0, Vector2.zero, TouchPhase.Began));
        Do("keyup Mouse0", "wait 0.02");
        Assert.Equal(0, downs);

        // Each round enables input with on[i]; the first two rounds then disable it with off[i],
        // and the third leaves it on for the tap check below.
        string[] on = { "GameStart", "GameContinue", "PlayerRebirth" }, off = { "GamePause", "PlayerDead" };
        for (int i = 0; i < 3; i++)
        {
            Do("send UserInput(Clone) " + on[i]);
            Assert.True(input.AcceptUserInput);
            ups = 0;
            Do("keydown Mouse0");
            // Each round adds one down from the mouse and one from the touch, so round i ends at
            // 2i + 2, reaching 6 after i = 2.
            Assert.Equal(2 * i + 1, downs);
            Assert.Equal(0, ups);
            Do("keyup Mouse0", "wait 0.02");
            Assert.Equal(1, ups);
            EngineHost.AddTouch(new Touch(1, Vector2.zero, TouchPhase.Began));
            Do("wait 0.02");
            Assert.Equal(2 * i + 2, downs);
            Assert.True(input.TouchingDown);
            if (i < 2)
            {
                Do("send UserInput(Clone) " + off[i]);
                Assert.False(input.AcceptUserInput);
            }
        }
        // On a touch screen a tap also arrives as a simulated mouse press and release: it counts once.
        ups = 0;
        EngineHost.AddTouch(new Touch(2, Vector2.zero, TouchPhase.Began));
        Do("keydown Mouse0");
        // The touch and its simulated mouse press add one down together: 6 to 7.
        Assert.Equal(7, downs);
        EngineHost.AddTouch(new Touch(2, Vector2.zero, TouchPhase.Ended));
        Do("keyup Mouse0");
        Assert.Equal(1, ups);
    }

    [Fact]
    public void GamePauseTogglesOnClickGameStartResumesAndRestartReloads()
    {
        ToTitle();
        Do("spawn GamePause", "tap GamePause(Clone)");
        // A tap on GamePause pauses by setting timeScale to 0; a second tap resumes.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameState.Pause, GamePause.gameState);
        Do("tap GamePause(Clone)");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.Runing, GamePause.gameState);
        Do("tap GamePause(Clone)");
        Assert.True(GamePause.pause);
        // GameStart resumes even after the tap left the game paused.
        GameEventManager.TriggerGameStart();
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameState.Runing, GamePause.gameState);
        Assert.False(GamePause.pause);

        Do("tap StartButton", "spawn Restart");
        Wait(1.5f);
        Assert.NotNull(Obj("LevelSelect(Clone)"));
        Do("tap Restart(Clone)");
        // Restart reloads the Game scene and drops spawned objects, the Restart object among them;
        // ToTitle then brings the title back.
        Assert.Equal("Game", Application.loadedLevelName);
        Assert.Null(Obj("LevelSelect(Clone)"));
        Assert.Null(Obj("Restart(Clone)"));
        ToTitle();
        Assert.NotNull(Obj("TitleScenes(Clone)"));
    }

    [Fact]
    public void SettersChangeOneComponentAndKeepTheOthers()
    {
        var parent = new GameObject("parent").transform;
        parent.position = new Vector3(10, 20, 30);
        var t = new GameObject("t").transform;
        t.parent = parent;
        t.localPosition = new Vector3(1, 2, 3);
        // SetPosX sets world x and keeps world y and z, which the parent offsets make 2 + 20 = 22
        // and 3 + 30 = 33.
        t.SetPosX(5);
        Assert.Equal(new Vector3(5, 22, 33), t.position);   // world position
        t.SetPosY(6);
        t.SetPosZ(7);
        Assert.Equal(new Vector3(5, 6, 7), t.position);
        t.localScale = new Vector3(2, 3, 4);
        // The scale setters change localScale one axis at a time.
        t.SetScaleX(5);
        t.SetScaleY(6);
        Assert.Equal(new Vector3(5, 6, 4), t.localScale);
        t.SetScaleZ(7);
        Assert.Equal(new Vector3(5, 6, 7), t.localScale);
        t.SetRotateZ(30);
        Assert.Equal(30f, t.eulerAngles.z, 3);
        t.SetRotateY(40);
        Assert.Equal(30f, t.eulerAngles.z, 3);
        Assert.Equal(40f, t.eulerAngles.y, 3);
        t.SetRotateX(20);
        // Compared through Vector3.ToString, which rounds each angle, so tiny float error from the
        // rotation does not fail the check.
        Assert.Equal(new Vector3(20, 40, 30).ToString(), t.eulerAngles.ToString());

        tk2dSprite sprite = new GameObject("s").AddComponent<tk2dSprite>();
        sprite.color = new Color(0.1f, 0.2f, 0.3f, 0.4f);
        // Each colour setter replaces one channel and keeps the other three.
        sprite.SetAlpha(0.9f);
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.9f), sprite.color);
        sprite.SetRed(0.5f);
        sprite.SetGreen(0.6f);
        Assert.Equal(new Color(0.5f, 0.6f, 0.3f, 0.9f), sprite.color);
        sprite.SetBlue(0.7f);
        Assert.Equal(new Color(0.5f, 0.6f, 0.7f, 0.9f), sprite.color);
    }

    [Fact]
    public void TimelinesKeyABonesRotationTheShortWayAndItsScale()
    {
        // Setup: rotation 10, scale 2 by 1; both timelines key bone 1 at 1 s and 2 s.
        var data = new BoneData("arm") { rotation = 10, scaleX = 2, scaleY = 1 };
        var bone = new Bone(data);
        var skeleton = new Skeleton(new Bone(new BoneData("root")), bone);
        var rotate = new RotateTimeline(2) { BoneIndex = 1 };
        rotate.SetFrame(0, 1f, 340);
        rotate.SetFrame(1, 2f, 20);
        var scale = new ScaleTimeline(2) { boneIndex = 1 };
        scale.SetFrame(0, 1f, 1, 1);
        scale.SetFrame(1, 2f, 2, 3);

        rotate.Apply(skeleton, 0, 0.5f, null, 1);   // before the first key: untouched
        scale.Apply(skeleton, 0, 0.5f, null, 1);
        Assert.Equal(10f, bone.rotation);
        Assert.Equal(2f, bone.scaleX);

        // Halfway from 340 to 20 through 0 (not back through 180), plus the setup's 10: 10.
        rotate.Apply(skeleton, 0, 1.5f, null, 1);
        Assert.Equal(10f, bone.rotation, 3);
        rotate.Apply(skeleton, 0, 1.25f, null, 1);   // 350 + 10 = 360, turned the short way from 10: 0
        Assert.Equal(0f, bone.rotation, 3);
        // At 1.5 s the keys interpolate to 1.5 and 2: scaleX 2 + 1.5 - 1 = 2.5, scaleY 1 + 2 - 1 =
        // 2.
        scale.Apply(skeleton, 0, 1.5f, null, 1);     // setup + key - 1
        Assert.Equal(2.5f, bone.scaleX, 3);
        Assert.Equal(2f, bone.scaleY, 3);

        rotate.Apply(skeleton, 0, 5f, null, 0.5f);   // after the last key, mixed in halfway: 0 toward 30
        Assert.Equal(15f, bone.rotation, 3);
        // At the last key: 2 + 2 - 1 = 3 and 1 + 3 - 1 = 3.
        scale.Apply(skeleton, 0, 2f, null, 1);
        Assert.Equal(3f, bone.scaleX, 3);
        Assert.Equal(3f, bone.scaleY, 3);
    }

    [Fact]
    public void CameraFitFollowsTheAspectAndAnchorsBindToTheMainCamera()
    {
        ToTitle();
        tk2dCamera camera = Obj("Main Camera").GetComponent<tk2dCamera>();
        // At the default 1080 x 1920 screen the camera fits width.
        Assert.Equal(tk2dCameraResolutionOverride.AutoScaleMode.FitWidth, camera.resolutionOverride[0].autoScaleMode);   // 9:16
        Do("spawn AnchorController");
        Assert.Same(camera, Obj("AnchorController(Clone)").GetComponent<tk2dCameraAnchor>().anchorCamera);
        // The finally restores 1080 x 1920 even if an assert fails, so later tests see the default
        // screen.
        try
        {
            EngineHost.SetScreen(768, 1024);   // 3:4, wider than 2:3
            Do("spawn Restart", "tap Restart(Clone)");
            camera = Obj("Main Camera").GetComponent<tk2dCamera>();
            Assert.Equal(tk2dCameraResolutionOverride.AutoScaleMode.FitHeight, camera.resolutionOverride[0].autoScaleMode);
        }
        finally { EngineHost.SetScreen(1080, 1920); }
    }

    [Fact]
    public void TextTestTypesOneCharacterEveryTenthOfASecond()
    {
        ToTitle();
        Do("spawn TextTest");
        // The first character appears at once and one more every 0.1 s: three after 0.25 s, all
        // twelve of Good morning after 1.15 s, the exclamation mark at 1.25 s.
        Assert.Equal("G", Text("TextTest(Clone)/text"));
        Wait(0.25f);
        Assert.Equal("Goo", Text("TextTest(Clone)/text"));
        Wait(0.9f);
        Assert.Equal("Good morning", Text("TextTest(Clone)/text"));
        Wait(0.1f);
        Assert.Equal("Good morning!", Text("TextTest(Clone)/text"));
    }

    [Fact]
    public void ManualManagerShowsThePauseFlagAndOnTheNextStartTheStoredQuit()
    {
        // The first run shows the pause flag live; QuitAndStartAgain quits it, and the second
        // run's ManualManager shows the quit time the first run stored.
        QuitAndStartAgain(() =>
        {
            ToTitle();
            Do("spawn ManualManager", "pause");
            Assert.Equal("OnApplicationPause:True", Text("ManualManager(Clone)/PauseText"));
            Do("resume");
            Assert.Equal("OnApplicationPause:False", Text("ManualManager(Clone)/PauseText"));
            Assert.Equal("", Text("ManualManager(Clone)/QuitText"));
        }, () => { ToTitle(); Do("spawn ManualManager"); });
        string quit = Text("ManualManager(Clone)/QuitText");
        Assert.StartsWith("OnApplicationQuit:", quit);
        // The stored text must parse back to a DateTime less than a minute old.
        Assert.True(DateTime.Now - DateTime.Parse(quit.Substring("OnApplicationQuit:".Length)) < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void CutShotCapturesTheScreensQuartersAndSlidesThemApart()
    {
        ToTitle();
        Do("spawn CutShot", "send CutShot(Clone) cutShot");       // captured at the end of the message's frame
        for (int i = 0; i < 4; i++)
        {
            var texture = (Texture2D)Obj("CutShot(Clone)/Texture" + (i + 1)).GetComponent<GUITexture>().texture;
            // Texture i reads quarter (i % 2, i / 2) of the 1080 x 1920 screen, each 540 x 960:
            // Texture4 reads from (540, 960).
            Assert.Equal(new Rect(540 * (i % 2), 960 * (i / 2), 540, 960), texture.readArea);   // 1080 x 1920
            Assert.True(texture.applied);
        }
        // After 3.2 s the quarters have slid apart to -0.1 or 1.1 on each axis, x by column and y
        // by row.
        Wait(3.2f);
        for (int i = 0; i < 4; i++)
        {
            Vector3 position = Obj("CutShot(Clone)/Texture" + (i + 1)).transform.localPosition;
            Assert.Equal(i % 2 == 0 ? -0.1f : 1.1f, position.x, 3);
            Assert.Equal(i < 2 ? -0.1f : 1.1f, position.y, 3);
        }
    }

    [Fact]
    public void DecorationsTurnFadeReturnAndBlinkAsTimeRuns()
    {
        ToTitle();
        Do("spawn LightShine", "spawn Eyee");
        Transform mill = Obj("TitleScenes(Clone)/windMill").transform, light = Obj("TitleScenes(Clone)/light").transform;
        Transform cloud = Obj("TitleScenes(Clone)/cloud1").transform;
        tk2dSprite cloudSprite = cloud.GetComponent<tk2dSprite>(), shine = Obj("LightShine(Clone)").GetComponent<tk2dSprite>();
        float millZ = mill.eulerAngles.z, lightZ = light.eulerAngles.z, shineAlpha = shine.color.a, cloudY = cloud.localPosition.y;
        // The eye animators are not yet playing at spawn; after a second they run the Blue, Red
        // and Green clips.
        Assert.All(Obj("Eyee(Clone)").GetComponentsInChildren<tk2dSpriteAnimator>(), a => Assert.False(a.Playing));
        Wait(1f);
        Assert.Equal((millZ + 25) % 360, mill.eulerAngles.z, 2);   // 0.5 degrees a frame
        Assert.Equal((lightZ + 15) % 360, light.eulerAngles.z, 2);
        Assert.NotEqual(shineAlpha, shine.color.a);
        Assert.Equal(new[] { "Blue", "Red", "Green" }, Obj("Eyee(Clone)").GetComponentsInChildren<tk2dSpriteAnimator>().Select(a => a.clipName));

        Until(() => cloudSprite.color.a < 1);                       // past FadePos it fades
        Assert.True(cloud.localPosition.x <= 1.2f);
        Until(() => cloudSprite.color.a == 1);                      // then comes back at MaxPos
        // The cloud restarts at x = 3.8 - 0.005, compared to three decimals, with y within 0.5 of
        // where it began.
        Assert.Equal(3.8f - 0.005f, cloud.localPosition.x, 3);
        Assert.InRange(cloud.localPosition.y, cloudY - 0.5f, cloudY + 0.5f);
    }
}
