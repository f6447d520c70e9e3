using UnityEngine;
using static Build;

/// <summary>
/// Levels 2 to 8 of the level table: the Level/ prefabs of StopBomb, ChooseNub, AnswerPhone,
/// BarBecue, BiteFingers, BrushTeeth and ChoosePaper, and the Guide/ prefabs of their demo loops,
/// with the children, indices and names the scripts read. Objects a script clones (clouds, hearts, skewers,
/// sheets) are prefabs of their own, outside the level.
/// </summary>
public static partial class Prefabs
{
    static partial void RegisterLevels2To8()
    {
        Prefab("Level/StopBomb", StopBombLevel);
        Prefab("Level/ChooseNub", ChooseNubLevel);
        Prefab("Level/AnswerPhone", AnswerPhoneLevel);
        Prefab("Level/BarBecue", BarBecueLevel);
        Prefab("Level/BiteFingers", BiteFingersLevel);
        Prefab("Level/BrushTeeth", BrushTeethLevel);
        Prefab("Level/ChoosePaper", ChoosePaperLevel);
        Prefab("Guide/GuideBomb", GuideBombLoop);
        Prefab("Guide/Guide_ChooseNub", () => Guide<Guide_ChooseNub>("Guide_ChooseNub", g =>
        {
            foreach (GameObject go in new[] { g.hand1, g.hand2, g.hand3, g.right1, g.right2 }) go.SetActive(false);
        }));
        Prefab("Guide/Guide_AnswerPhone", () => Guide<Guide_AnswerPhone>("Guide_AnswerPhone", g =>
        {
            g.hand.renderer.enabled = false;
            g.handle.renderer.enabled = false;
        }));
        Prefab("Guide/Guide_Barbecue", () => Guide<Guide_Barbecue>("Guide_Barbecue", null, g =>
        {
            g.octopus = Skewer();
            g.line1 = Obj("line1", g.gameObject, -1.2f, 0, -0.01f);
            g.line2 = Obj("line2", g.gameObject, 0, 0, -0.01f);
            g.line3 = Obj("line3", g.gameObject, 1.2f, 0, -0.01f);
            g.hand1 = Sprite("hand1", g.gameObject, 0, -3, -0.03f);
        }));
        Prefab("Guide/Guide_BiteFingers", () => Guide<Guide_BiteFingers>("Guide_BiteFingers"));
        Prefab("Guide/Guide_BrushTeeth", () => Guide<Guide_BrushTeeth>("Guide_BrushTeeth", g =>
        {
            foreach (GameObject go in new[] { g.Hand, g.Worm, g.Juge }) go.renderer.enabled = false;
        }, g =>
        {
            g.BoothPos = new Transform[4];
            for (int i = 0; i < 4; i++) g.BoothPos[i] = Sprite("tooth" + i, g.gameObject, -1.5f + i, 0.5f).transform;
            g.ButtonPos = new Transform[3];
            for (int i = 0; i < 3; i++) g.ButtonPos[i] = Sprite("button" + (i + 1), g.gameObject, -1.2f + 1.2f * i, -1.5f).transform;
        }));
        Prefab("Guide/Guide_ChoosePaper", () => Guide<Guide_ChoosePaper>("Guide_ChoosePaper", g => g.hand.SetActive(false)));
    }

    /// <summary>A guide: its script on one object, blank children for its fields.</summary>
    static GameObject Guide<T>(string name, System.Action<T> post = null, System.Action<T> pre = null) where T : MonoBehaviour
    {
        GameObject root = Obj(name);
        Script(root, post, pre);
        return root;
    }

    /// <summary>A blank clipped sprite whose clip rect starts as given.</summary>
    static tk2dClippedSprite Clipped(string name, GameObject parent, Rect clip)
    {
        tk2dClippedSprite sprite = Obj(name, parent, 0, 0, -0.01f).AddComponent<tk2dClippedSprite>();
        sprite.ClipRect = clip;
        return sprite;
    }

    /// <summary>A prefab outside the level that a script clones: a blank sprite.</summary>
    static GameObject Loose(string name) { return Sprite(name); }

    /// <summary>A skewer (BarBecue and its guide): a sprite whose child 0 holds its number.</summary>
    static GameObject Skewer()
    {
        GameObject skewer = Sprite("octopus");
        Text("num", skewer, "", 0, 0, -0.01f);
        return skewer;
    }

    /// <summary>
    /// Child 0 a background, child 1 the nine bombs; each bomb's child 0 is its button (one of
    /// `button`) and child 1 its red fill, a clipped sprite shown from 0% (unlit) to 100%.
    /// </summary>
    static GameObject StopBombLevel()
    {
        GameObject root = Obj("StopBomb");
        Script<StopBomb>(root, s => Inactive(s.timetext.gameObject), s =>
        {
            Sprite("bg", root, 0, 0, 0.01f);
            GameObject bombs = Obj("bombs", root, 0, 0, -0.01f);
            s.button = new tk2dUIItem[9];
            for (int i = 0; i < 9; i++)
            {
                GameObject bomb = Sprite("bomb" + (i + 1), bombs, -1.8f + 1.8f * (i % 3), 2 - 2 * (i / 3));
                bomb.GetComponent<tk2dSprite>().SetSprite(1);
                s.button[i] = Button("button", bomb, 0, 0, -0.02f);
                Clipped("redbomb", bomb, new Rect(0, -1, 1, 1));
            }
            s.timetext = Text("timetext", root, "", 0, 4.2f, -0.02f);
            s.cloud = Loose("cloud");
        });
        return root;
    }

    /// <summary>Three figures (body1-3) with their buttons and number tips (nubtip1-3 holding nub1text-3), the max/min tip.</summary>
    static GameObject ChooseNubLevel()
    {
        GameObject root = Obj("ChooseNub");
        Script<ChooseNub>(root, null, c =>
        {
            var bodies = new GameObject[3];
            var buttons = new tk2dUIItem[3];
            var tips = new GameObject[3];
            var texts = new tk2dTextMesh[3];
            for (int i = 0; i < 3; i++)
            {
                float x = -1.8f + 1.8f * i;
                bodies[i] = Sprite("body" + (i + 1), root, x, -1.5f, -0.01f);
                buttons[i] = Button("button" + (i + 1), bodies[i], 0, 0, -0.01f);
                tips[i] = Inactive(Sprite("nubtip" + (i + 1), root, x, 0.5f, -0.01f));
                texts[i] = Text("nub" + (i + 1) + "text", tips[i], "", 0, 0, -0.01f);
            }
            c.body1 = bodies[0]; c.body2 = bodies[1]; c.body3 = bodies[2];
            c.button1 = buttons[0]; c.button2 = buttons[1]; c.button3 = buttons[2];
            c.nubtip1 = tips[0]; c.nubtip2 = tips[1]; c.nubtip3 = tips[2];
            c.nub1text = texts[0]; c.nub2text = texts[1]; c.nub3text = texts[2];
            c.tipSprite = Inactive(Sprite("tipSprite", root, 0, 3, -0.01f)).GetComponent<tk2dSprite>();
            c.timetext = Inactive(Text("timetext", root, "", 0, 4.2f, -0.01f).gameObject).GetComponent<tk2dTextMesh>();
            c.judgetimetext = Inactive(Text("judgetimetext", root, "", 0, 2, -0.01f).gameObject).GetComponent<tk2dTextMesh>();
        });
        return root;
    }

    /// <summary>The chick (xiaoji: sprite, Animation, child 0 its answered look), the phone button, the clock text.</summary>
    static GameObject AnswerPhoneLevel()
    {
        GameObject root = Obj("AnswerPhone");
        Script<AnswerPhone>(root, null, a =>
        {
            a.xiaoji = Sprite("xiaoji", root, 0, 0.5f, -0.01f);
            a.xiaoji.AddComponent<Animation>();
            Sprite("answered", a.xiaoji, 0, 0, -0.01f);
            a.Button = Button("PhoneButton", root, 0, -3, -0.02f);
            a.timeTextMesh = Text("timeTextMesh", root, "", 0, 4.2f, -0.01f);
            a.heart = Loose("heart");
        });
        return root;
    }

    /// <summary>Three rows (line1-3) that take the cloned skewers, a hand and a button for each row, fail pictures.</summary>
    static GameObject BarBecueLevel()
    {
        GameObject root = Obj("BarBecue");
        Script<BarBecue>(root, b =>
        {
            Inactive(b.fail1);
            Inactive(b.fail2);
        }, b =>
        {
            b.bg1 = Sprite("bg1", root, 0, 0, 0.02f).GetComponent<tk2dSprite>();
            b.bg2 = Sprite("bg2", root, 0, 0, 0.01f).GetComponent<tk2dSprite>();
            b.octopus = Skewer();
            var lines = new GameObject[3];
            var hands = new GameObject[3];
            var buttons = new tk2dUIItem[3];
            for (int i = 0; i < 3; i++)
            {
                float x = -1.8f + 1.8f * i;
                lines[i] = Obj("line" + (i + 1), root, x, 0, -0.01f);
                hands[i] = Sprite("hand" + (i + 1), root, x, 7.7f, -0.02f);
                buttons[i] = Button("button" + (i + 1), root, x, -4.5f, -0.02f);
            }
            b.line1 = lines[0]; b.line2 = lines[1]; b.line3 = lines[2];
            b.hand1 = hands[0]; b.hand2 = hands[1]; b.hand3 = hands[2];
            b.button1 = buttons[0]; b.button2 = buttons[1]; b.button3 = buttons[2];
            b.timee = Text("timee", root, "", 0, 4.8f, -0.02f);
        });
        return root;
    }

    /// <summary>The finger to hold (FingerButton), the tooth that drops, the countdown text.</summary>
    static GameObject BiteFingersLevel()
    {
        GameObject root = Obj("BiteFingers");
        Script<BiteFingers>(root, null, b =>
        {
            b.finger = Sprite("finger", root, 0, -2, -0.02f).transform;
            b.Button = Button("FingerButton", root, 0, -2, -0.03f);
            b.tooth = Sprite("tooth", root, 0, 5, -0.035f).transform;
            b.numTextMesh = Text("num", root, "", 0, 1, -0.04f);
            b.failedfinger = Loose("failedfinger");
        });
        return root;
    }

    /// <summary>Eight teeth round the mouth (tooth0-7, `wenziTrans`), the bug, the brush, left/tap/right buttons.</summary>
    static GameObject BrushTeethLevel()
    {
        GameObject root = Obj("BrushTeeth");
        Script<BrushTeeth>(root, b => Inactive(b.worm), b =>
        {
            b.wenziTrans = new Transform[8];
            for (int i = 0; i < 8; i++)
                b.wenziTrans[i] = Sprite("tooth" + i, root, i < 4 ? -2.25f + 1.5f * i : 2.25f - 1.5f * (i - 4), i < 4 ? 1.5f : -1).transform;
            b.button1 = Button("button1", root, -1.8f, -4.5f, -0.03f);
            b.button2 = Button("button2", root, 0, -4.5f, -0.03f);
            b.button3 = Button("button3", root, 1.8f, -4.5f, -0.03f);
            b.toothbrush = Sprite("toothbrush", root, -2.05f, 2.7f, -0.02f).AddComponent<tk2dSpriteAnimator>();
            b.timetext = Text("timetext", root, "", 0, 4.2f, -0.02f);
        });
        return root;
    }

    /// <summary>Three sorting buttons, the stack (allpapers) that takes the cloned sheets, the box and the boy.</summary>
    static GameObject ChoosePaperLevel()
    {
        GameObject root = Obj("ChoosePaper");
        Script<ChoosePaper>(root, null, c =>
        {
            c.button1 = Button("button1", root, -1.8f, -4.5f, -0.03f);
            c.button2 = Button("button2", root, 0, -4.5f, -0.03f);
            c.button3 = Button("button3", root, 1.8f, -4.5f, -0.03f);
            c.allpapers = Obj("allpapers", root);
            c.paper = Loose("paper");
            c.boy = Sprite("boy", root, -2, 0, -0.01f);
            c.boy.GetComponent<tk2dSprite>().SetSprite(1);
            c.timetext = Text("timetext", root, "", 0, 4.8f, -0.02f);
        });
        return root;
    }

    /// <summary>Children 0-2 the bombs, each with its red fill as child 0; the hands after them.</summary>
    static GameObject GuideBombLoop()
    {
        GameObject root = Obj("GuideBomb");
        Script<GuideBomb>(root, g =>
        {
            foreach (GameObject hand in new[] { g.hand1, g.hand2, g.hand3 }) hand.SetActive(false);
        }, g =>
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject bomb = Sprite("bomb" + (i + 1), root, -1.2f + 1.2f * i, 0, -0.01f);
                bomb.GetComponent<tk2dSprite>().SetSprite(1);
                Clipped("redbomb", bomb, new Rect(0, -1, 1, 1));
            }
        });
        return root;
    }
}
