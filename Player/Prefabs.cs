/*
 * Builds the game's main prefabs (title, level picker, level frame, end screens, dialogs and the
 * first level) and registers each under the path Resources.Load is called with. Register is the
 * one entry: it adds two sound clips, then calls each builder, including partial methods whose
 * bodies live in other files. A partial method with no body anywhere compiles away, together with
 * its call. Each builder gives Prefab a name and a function that makes a root with Obj, Sprite,
 * Button or Text, attaches the game script with Script, and fills the script's fields from the
 * children it just made.
 */
using UnityEngine;
using static Build;

/// <summary>
/// The prefabs that Resources.Load names, built with just the components and children the
/// scripts look up or bind, and blank art. Each part of the game registers its own in a file of
/// its own (partial methods below).
/// </summary>
public static partial class Prefabs
{
    public static void Register()
    {
        EngineHost.RegisterResource("ReadyGo", Clip("ReadyGo"));
        EngineHost.RegisterResource("button_click", Clip("button_click"));
        Title();
        Picker();
        Level();
        EndScreens();
        Dialogs();
        PokeBalloonLevel();
        RegisterShop();
        RegisterLevels2To8();
        RegisterLevels9To14();
        RegisterDaily();
        RegisterServices();
        RegisterSmallerScripts();
    }

    /// <summary>
    /// These are declarations only, each body in its own file. One left without a body makes its
    /// call in Register vanish.
    /// </summary>
    static partial void RegisterShop();
    static partial void RegisterLevels2To8();
    static partial void RegisterLevels9To14();
    static partial void RegisterDaily();
    static partial void RegisterServices();
    static partial void RegisterSmallerScripts();

    /// <summary>Names the sprite of a blank sprite object.</summary>
    public static T Named<T>(T sprite, string spriteName) where T : tk2dBaseSprite
    {
        // Sets the sprite by name and returns the same sprite, so a freshly built sprite can be
        // named and stored in one expression.
        sprite.SetSprite(spriteName);
        return sprite;
    }

    static void Title()
    {
        Prefab("TitleScenes", () =>
        {
            GameObject root = Obj("TitleScenes");
            // This callback, unlike pre, moves buttons TitleSceneControl already has rather than
            // ones built here, so they are set by the time it runs.
            Script<TitleSceneControl>(root, t =>
            {
                t.StartButton.transform.localPosition = new Vector3(0, -2, -0.01f);
                t.ShopButton.transform.localPosition = new Vector3(0, -3.2f, -0.01f);
            });

            // The settings widget sits at the lower left. Its ButtonPanel holds the music, sound
            // and feedback buttons, spaced 0.8 apart at y 0.5, -0.3 and -1.1.
            GameObject setting = Obj("Setting", root, -2.5f, -4.8f, -0.02f);
            Script<SettingManager>(setting, pre: s =>
            {
                s.SettingButton = Button("SettingButton", setting);
                Named(s.SettingButton.GetComponent<tk2dSprite>(), "settingOff");
                s.ButtonPanel = Obj("ButtonPanel", setting, 0, -1.05f, 0.01f);
                s.MusicButton = Button("MusicButton", s.ButtonPanel, 0, 0.5f);
                s.SoundButton = Button("SoundButton", s.ButtonPanel, 0, -0.3f);
                s.FeedBackButton = Button("FeedBackButton", s.ButtonPanel, 0, -1.1f);
                // These are the sprites of the same two buttons, not separate objects.
                s.MusicButtonSprite = s.MusicButton.GetComponent<tk2dSprite>();
                s.SoundButtonSprite = s.SoundButton.GetComponent<tk2dSprite>();
            });

            GameObject board = Sprite("board", root, 0, -0.24f, -0.01f);
            GameObject title = Sprite("title", root, 0, 5, -0.02f);
            Named(title.GetComponent<tk2dSprite>(), "menu_title1");
            GameObject waves = Sprite("waves", root, 0, -1.2f, -0.01f);
            waves.AddComponent<Animation>();
            // Title and waves each need the other's transform and the board's, so both scripts are
            // attached only after all three objects exist.
            Script<titleController>(title, pre: t => { t.board = board.transform; t.waves = waves.transform; t.punchPos = new Vector3(0, -0.1f, 0); });
            Script<wavesController>(waves, pre: w => { w.title = title.transform; w.board = board.transform; });
            // The waves' clip calls StartTitleMove from an animation event once it has played a second.
            var clip = waves.AddComponent<ClipEventStandIn>();
            clip.message = "StartTitleMove";
            clip.eventTime = 1f;
            clip.clipLength = 2f;

            Script<cloudController>(Sprite("cloud1", root, 3, 4.2f, 0.02f));
            // Only cloud2 overrides its speed, to 0.003. Cloud1 keeps cloudController's default.
            Script<cloudController>(Sprite("cloud2", root, -1, 3.6f, 0.02f), c => c.speed = 0.003f);
            Script<windMillController>(Sprite("windMill", root, 2.3f, 0.8f, 0.01f));
            Script<lightController>(Sprite("light", root, 0, 2.5f, 0.03f), l =>
            {
                l.rotateSpeed = 0.3f; l.fadeSpeed = 0.01f; l.scaleSpeed = 0.005f; l.EndScale = 0.5f;
            });
            return root;
        });
    }

    static void Picker()
    {
        Prefab("LevelSelect", () =>
        {
            GameObject root = Obj("LevelSelect");
            Script<SelectControl>(root, pre: s =>
            {
                s.LeftButton = Button("LeftButton", root, -2.6f, 0.6f, -0.02f);
                s.RightButton = Button("RightButton", root, 2.6f, 0.6f, -0.02f);
                s.BackTitle = Button("BackTitle", root, -2.5f, -4.8f, -0.02f);
                s.BuyManualValueButton = Button("BuyManualValueButton", root, -1.2f, 4.6f, -0.02f);
                s.BuyKeyButton = Button("BuyKeyButton", root, 1.2f, 4.6f, -0.02f);
                s.ManualValue_NumText = Text("ManualValue_NumText", root, "", -1.6f, 4.6f, -0.03f);
                s.Keys_NumText = Text("Keys_NumText", root, "", 0.8f, 4.6f, -0.03f);
                s.S_NumText = Text("S_NumText", root, "", 2.4f, 4.6f, -0.03f);
                s.Time_Text = Text("Time_Text", root, "", -3.6f, 4.1f, -0.03f);
                s.ReduceManual = Text("ReduceManual", root, "-1", -1.6f, 4, -0.03f);
                // A disabled renderer hides an object but leaves it active, unlike Inactive. The
                // -1, the key sprite and its +1 stay in the scene, unseen until their renderers
                // are switched back on.
                s.ReduceManual.renderer.enabled = false;
                s.KeySprite = Sprite("KeySprite", root, -0.3f, -3, 0);
                s.KeySprite.renderer.enabled = false;
                Text("AddNum", s.KeySprite, "+1", 1, -0.5f, -0.01f).renderer.enabled = false;
            });
            return root;
        });

        Prefab<PlaneFly>("plane", p => p.FlyTime = 5f);

        Prefab("LevelImg", () =>
        {
            GameObject root = Obj("LevelImg");
            Script<Head>(root, pre: h =>
            {
                // The frame starts on the frame_Unlock sprite. headSprite sits at the same spot,
                // 0.01 lower in z.
                h.FrameSprite = Named(Sprite("FrameSprite", root, 0, 0.8f).GetComponent<tk2dSprite>(), "frame_Unlock");
                h.headSprite = Sprite("headSprite", root, 0, 0.8f, -0.01f).GetComponent<tk2dSprite>();
                // StartButton and UnLockButton share one spot below the head, and both start
                // inactive.
                h.StartButton = Button("StartButton", root, 0, -1.3f, -0.02f);
                Inactive(h.StartButton.gameObject);
                h.UnLockButton = Button("UnLockButton", root, 0, -1.3f, -0.02f);
                Sprite("UnlockBack", h.UnLockButton.gameObject);
                Named(Sprite("UnlockIcon", h.UnLockButton.gameObject, 0, 0, -0.01f).GetComponent<tk2dSprite>(), "unlockUp");
                Inactive(h.UnLockButton.gameObject);
                h.LockSprite = Named(Sprite("LockSprite", root, 0, 0.8f, -0.03f).GetComponent<tk2dSprite>(), "Lock");
                // LockButton is a child of LockSprite, so deactivating the lock sprite takes the
                // button with it.
                h.LockButton = Button("LockButton", h.LockSprite.gameObject, 0, 0, -0.01f);
                Inactive(h.LockSprite.gameObject);
                h.Need_S = Sprite("Need_S", root, 0, -0.3f, -0.03f).GetComponent<tk2dSprite>();
                h.Need_S_Text = Text("Need_S_Text", h.Need_S.gameObject, "", 0, 0, -0.01f);
                Inactive(h.Need_S.gameObject);
                // Inactive returns the object it switched off, so the sprite component is taken in
                // the same expression.
                h.OldGradeSprite = Inactive(Sprite("OldGradeSprite", root, 1.2f, 2, -0.03f)).GetComponent<tk2dSprite>();
                h.NewGradeSprite = Inactive(Sprite("NewGradeSprite", root, 1.2f, 4, -0.04f)).GetComponent<tk2dSprite>();
                h.S_Shine = Inactive(Sprite("S_Shine", root, 1.2f, 2, -0.02f)).GetComponent<tk2dSprite>();
                h.Days = Obj("Days", root, 0, 2.6f, -0.02f);
                // CurrentDays and TotalDays sit on either side of the Days holder, 0.3 left and
                // 0.3 right.
                h.CurrentDays = Text("CurrentDays", h.Days, "", -0.3f);
                h.TotalDays = Text("TotalDays", h.Days, "", 0.3f);
                h.cowHead = Sprite("cowHead", root, 1.2f, 2, -0.05f).GetComponent<tk2dSprite>();
                // The cow head and its +1 are hidden by renderer only, so both stay active.
                h.cowHead.renderer.enabled = false;
                Text("AddNum", h.cowHead.gameObject, "+1", 0.5f, 0, -0.01f).renderer.enabled = false;
            });
            return root;
        });
    }

    /// <summary>
    /// Shared by the Introduction and introduction prefabs, which differ only in the root's name.
    /// </summary>
    static GameObject IntroductionCard(string name)
    {
        GameObject root = Obj(name);
        Script<Introduction>(root, pre: i =>
        {
            i.days = Text("days", root, "", 0, 2.5f, -0.01f);
            // Text1 to Text3 stand one unit apart at x 6, well to the side of days at x 0.
            i.Text1 = Text("Text1", root, "", 6, 1, -0.01f);
            i.Text2 = Text("Text2", root, "", 6, 0, -0.01f);
            i.Text3 = Text("Text3", root, "", 6, -1, -0.01f);
        });
        return root;
    }

    static void Level()
    {
        // Prefab's result for Introduction is kept in a local that PauseRestart's builder reads as
        // p.Introduction.
        GameObject introduction = Prefab("Introduction", () => IntroductionCard("Introduction"));
        Prefab("introduction", () => IntroductionCard("introduction"));

        Prefab("LevelDemo", () =>
        {
            GameObject root = Obj("LevelDemo");
            Script<DemoScene>(root, d =>
            {
                d.goalPos.localPosition = new Vector3(0, 3.5f, -0.01f);
                // Reparenting the score texts under goalPos, and loadBar_y under loadBar, makes
                // them follow those transforms.
                d.S_ScoreText.transform.parent = d.goalPos;
                d.E_ScoreText.transform.parent = d.goalPos;
                d.loadBar.localPosition = new Vector3(0, -4, -0.01f);
                d.loadBar_y.transform.parent = d.loadBar;
                d.loadBar_y.dimensions = new Vector2(550, 20);
                d.StartButton.transform.localPosition = new Vector3(0, -4, -0.02f);
                d.daysText.transform.localPosition = new Vector3(0, 4.8f, -0.01f);
                d.IntroPos.localPosition = new Vector3(0, 0.5f, -0.01f);
                d.introductionText.transform.localPosition = new Vector3(0, -2.5f, -0.01f);
                // Clone gives DemoScene its own array, so changes to DemoStr leave Scenes.Guides
                // untouched. The copy is shallow: the strings themselves are shared.
                d.DemoStr = (string[])Scenes.Guides.Clone();
            });
            return root;
        });

        Prefab("PauseRestart", () =>
        {
            GameObject root = Obj("PauseRestart");
            Script<PauseRestart>(root, pre: p =>
            {
                p.Introduction = introduction;
                p.ButtonPanel = Obj("ButtonPanel", root);
                // Pause and restart sit in the top corners, at x -4.4 and 4.4. The pause panel
                // starts inactive, with a shade at z 0.01 and three menu buttons stacked 1 apart.
                p.PauseButton = Button("PauseButton", p.ButtonPanel, -4.4f, 5, 0);
                p.RestartButton = Button("RestartButton", p.ButtonPanel, 4.4f, 5, 0);
                p.PausePanel = Inactive(Obj("PausePanel", root, 0, 0, -0.05f));
                Sprite("PauseShade", p.PausePanel, 0, 0, 0.01f);
                p.ContinueButton = Button("ContinueButton", p.PausePanel, 0, 1);
                p.PauseRestartButton = Button("PauseRestartButton", p.PausePanel, 0, 0);
                p.MenuButton = Button("MenuButton", p.PausePanel, 0, -1);
            });
            return root;
        });

        Prefab("readyGo", () =>
        {
            // The root is the readyGo sprite itself, set to the ready-zh-hdpi sprite, with
            // Ready_Go added.
            GameObject root = Named(Sprite("readyGo").GetComponent<tk2dSprite>(), "ready-zh-hdpi").gameObject;
            root.AddComponent<Ready_Go>();
            return root;
        });

        Prefab<Grade>("Grade", g =>
        {
            // The four rating marks and gread are hidden by renderer and stay active.
            foreach (Transform t in new[] { g.prefect, g.good, g.common, g.bad }) t.renderer.enabled = false;
            g.gread.renderer.enabled = false;
        });
    }

    static void EndScreens()
    {
        Prefab("OverScene", () =>
        {
            GameObject root = Obj("OverScene");
            Script<Win>(root, w =>
            {
                // Both star bars start with dimensions 40 by 0.
                w.starLeft.dimensions = new Vector2(40, 0);
                w.startRigth.dimensions = new Vector2(40, 0);
                w.loseBg.renderer.enabled = false;
                // Win's count-up shows child 5 first (F), then 4 (E) down to 0 (A), and child 6 for S.
                foreach (string l in new[] { "A", "B", "C", "D", "E", "F", "S" })
                    Named(Sprite("letter_" + l, w.letter.gameObject).GetComponent<tk2dSprite>(), "grade_" + l).renderer.enabled = false;
                foreach (tk2dUIItem b in new[] { w.MenuButton, w.RestartButton, w.NextButton }) Inactive(b.gameObject);
                // ScoreSound gets seven clips from Clips.
                w.ScoreSound = Clips("ScoreSound", 7);
                GameObject shine = Obj("Shine", root, 0, 0, -0.05f);
                Script<Shine>(shine);
            }, pre: w => w.letter = Obj("letter", root, 0, 1).AddComponent<MeshRenderer>().transform);
            return root;
        });

        Prefab<Lose>("Lose", l =>
        {
            // All four parts of the lose screen are hidden by renderer, not deactivated.
            foreach (Transform t in new[] { l.man1, l.man2, l.outTexture, l.bg }) t.renderer.enabled = false;
        });

        Prefab<LoseBoy>("Lose_boy", b =>
        {
            b.FailText.transform.localPosition = new Vector3(0, 1, -0.01f);
            b.MenuButton.transform.localPosition = new Vector3(-1.2f, -2, -0.01f);
            b.RestartButton.transform.localPosition = new Vector3(1.2f, -2, -0.01f);
        });
    }

    static void Dialogs()
    {
        // Scenes.Dialogs is read in MoveType order. The dialog at index i gets MoveType value i,
        // so the two lists must stay aligned.
        for (int i = 0; i < Scenes.Dialogs.Length; i++)
        {
            // kind is declared inside the loop body, so each builder captures its own value.
            var kind = (MoveType)i;
            Prefab("Dialog/" + Scenes.Dialogs[i], () =>
            {
                GameObject root = Obj(kind.ToString());
                // The three Gift_ kinds are tagged gift and get GiftControl. Every other kind is
                // tagged dialog and gets ObjMove. Both are wired to the same panel, two buttons
                // and MengBan sprite.
                bool gift = kind == MoveType.Gift_shouChong || kind == MoveType.Gift_chaozhi || kind == MoveType.Gift_changwan;
                root.tag = gift ? "gift" : "dialog";
                GameObject panel = Sprite("Panel", root, 0, 0, -0.01f);
                tk2dUIItem confirm = Button("ConfirmButton", panel, 0, -1, -0.01f);
                tk2dUIItem close = Button("CloseButton", panel, 1.8f, 1.8f, -0.01f);
                tk2dSprite shade = Sprite("MengBan", root, 0, 0, 0.01f).GetComponent<tk2dSprite>();
                if (gift)
                    Script<GiftControl>(root, pre: g => { g.giftType = kind; g.Panel = panel; g.ConfirmButton = confirm; g.CloseButton = close; g.MengBan = shade; });
                else
                    Script<ObjMove>(root, pre: o => { o.moveType = kind; o.Panel = panel; o.ConfirmButton = confirm; o.CloseButton = close; o.MengBan = shade; });
                return root;
            });
        }
    }

    /// <summary>Level 0 and its guide: three balloons with their numbers ("num"), buttons and the hammer.</summary>
    static void PokeBalloonLevel()
    {
        Prefab("Level/PokeBalloon", () =>
        {
            GameObject root = Obj("PokeBalloon");
            Script<PokeBalloon>(root, pre: p =>
            {
                var balloons = new Transform[3];
                var texts = new tk2dTextMesh[3];
                var buttons = new tk2dUIItem[3];
                string[] names = { "left", "middle", "right" };
                for (int i = 0; i < 3; i++)
                {
                    // Balloons sit 1.8 apart, at x -1.8, 0 and 1.8. Each is set to sprite id 2 and
                    // carries a num text and a button as children.
                    GameObject balloon = Sprite(names[i] + "_balloon", root, -1.8f + 1.8f * i, 0.5f, -0.01f);
                    balloon.GetComponent<tk2dSprite>().SetSprite(2);
                    balloons[i] = balloon.transform;
                    texts[i] = Text("num", balloon, "", 0, 0, -0.01f);
                    buttons[i] = Button(names[i] + "Button", balloon, 0, 0, -0.02f);
                }
                // The fields are filled in left, middle, right order, so index 0 of BalloonText is
                // the left balloon's number.
                p.left_balloon = balloons[0]; p.middle_balloon = balloons[1]; p.right_balloon = balloons[2];
                p.BalloonText = texts;
                p.LeftButton = buttons[0]; p.MidButton = buttons[1]; p.RightButton = buttons[2];
                p.formula = Sprite("formula", root, 0, 3, -0.01f).transform;
                p.para = Text("para", p.formula.gameObject, "", 0, 0, -0.01f);
                p.timeTextMesh = Text("timeTextMesh", root, "", 0, 4.5f, -0.01f);
                // The field holds the tk2dSpriteAnimator just added, not the object.
                p.chuiZi = Sprite("chuiZi", root, 0, 2, -0.03f).AddComponent<tk2dSpriteAnimator>();
                p.shadow1 = Sprite("shadow1", root, -1.8f, -2).transform;
                p.shadow2 = Sprite("shadow2", root, 0, -2).transform;
                p.shadow3 = Sprite("shadow3", root, 1.8f, -2).transform;
            });
            return root;
        });

        Prefab("Guide/Guide_PokeBalloon", () =>
        {
            GameObject root = Obj("Guide_PokeBalloon");
            Script<Guide_PokeBalloon>(root, pre: g =>
            {
                tk2dSprite[] eggs = new tk2dSprite[3];
                tk2dTextMesh[] nums = new tk2dTextMesh[3];
                Transform[] buttons = new Transform[3];
                for (int i = 0; i < 3; i++)
                {
                    // Eggs stand 1.2 apart, at x -1.2, 0 and 1.2, each with its numbered text. The
                    // buttons are plain sprites one unit lower, held as transforms.
                    eggs[i] = Sprite("egg" + (i + 1), root, -1.2f + 1.2f * i, 0, -0.01f).GetComponent<tk2dSprite>();
                    nums[i] = Text("num" + (i + 1), eggs[i].gameObject, "", 0, 0, -0.01f);
                    buttons[i] = Sprite("button" + (i + 1), root, -1.2f + 1.2f * i, -1, -0.01f).transform;
                }
                g.egg1 = eggs[0]; g.egg2 = eggs[1]; g.egg3 = eggs[2];
                g.num1 = nums[0]; g.num2 = nums[1]; g.num3 = nums[2];
                g.button1 = buttons[0]; g.button2 = buttons[1]; g.button3 = buttons[2];
                g.TotalNum = Text("TotalNum", root, "", 0, 1.2f, -0.01f);
                g.chuizi = Sprite("chuizi", root, 0, 1, -0.03f).AddComponent<tk2dSpriteAnimator>();
                g.hand = Sprite("hand", root, 0, -1, -0.04f);
                // The hand is hidden by renderer, so it stays active.
                g.hand.renderer.enabled = false;
            });
            return root;
        });
    }
}
