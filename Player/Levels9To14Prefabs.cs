using UnityEngine;
using static Build;

/// <summary>
/// Levels 9 to 14 of the level table: the Level/ prefabs of ChoosePic, SetClock, StackCake,
/// charge, Drum and GoldenFingers, and the Guide/ prefabs of their demo loops, with the children,
/// indices and names the scripts read. Objects a script clones (cakes, the pencil) are prefabs of their own.
/// </summary>
public static partial class Prefabs
{
    static partial void RegisterLevels9To14() { Levels9To14.Register(); }

    static class Levels9To14
    {
        public static void Register()
        {
            Prefab("Level/ChoosePic", ChoosePicLevel);
            Prefab("Level/SetClock", SetClockLevel);
            Prefab("Level/StackCake", StackCakeLevel);
            Prefab("Level/charge", ChargeLevel);
            Prefab("Level/Drum", DrumLevel);
            Prefab("Level/GoldenFingers", GoldenFingersLevel);

            Prefab<Guide_CHoosePic>("Guide/Guide_CHoosePic", g =>
            {
                foreach (GameObject go in new[] { g.hand, g.rightpic, g.falsepic }) go.SetActive(false);
            });
            Prefab<Guide_SetClock>("Guide/Guide_SetClock", g =>
            {
                foreach (GameObject go in new[] { g.hand, g.shakepic, g.rightpic }) go.SetActive(false);
                g.pointer.transform.parent = g.clock.transform;
            });
            Prefab<Guide_StackCake>("Guide/Guide_StackCake", g =>
            {
                g.Hand.renderer.enabled = false;
                g.Juge.renderer.enabled = false;
                g.DownNum.transform.parent = g.DownCake.transform;
                g.UpNum.transform.parent = g.UpCake.transform;
            });
            Prefab<Guide_charge>("Guide/Guide_charge", null, g =>
                g.greenpic = Obj("greenpic", g.gameObject).AddComponent<tk2dClippedSprite>().gameObject);
            Prefab<Beatboy>("Guide/Beatboy", b =>
            {
                b.lefthand.SetActive(false);
                b.righthand.SetActive(false);
            }, b =>
            {
                b.leftBtn = Sprite("leftBtn", b.gameObject, -1, -1, -0.01f);
                b.rightBtn = Sprite("rightBtn", b.gameObject, 1, -1, -0.01f);
                b.finger = Sprite("finger", b.gameObject, -1, -1.3f, -0.02f);
            });
            // GoldenFingers has no guide script: its demo shows a blank.
            Prefab("Guide/Guide_GoldenFingers", () => Obj("Guide_GoldenFingers"));
        }

        /// <summary>Eight frames on a ring ("allpic"), frame k at 90 - 45(k-1) degrees, and one screen-wide button.</summary>
        static GameObject ChoosePicLevel()
        {
            GameObject root = Obj("ChoosePic");
            Script<ChoosePic>(root, c =>
            {
                c.tips.transform.localPosition = new Vector3(0, 4, -0.01f);
                c.scoretext.gameObject.SetActive(false);
            }, c =>
            {
                c.allpic = Obj("allpic", root, 0, 0.5f);
                var pics = new GameObject[8];
                for (int k = 0; k < 8; k++)
                {
                    float a = (90 - 45 * k) * Mathf.Deg2Rad;
                    pics[k] = Sprite("picture" + (k + 1), c.allpic, 2.2f * Mathf.Cos(a), 2.2f * Mathf.Sin(a), -0.01f);
                }
                c.picture1 = pics[0]; c.picture2 = pics[1]; c.picture3 = pics[2]; c.picture4 = pics[3];
                c.picture5 = pics[4]; c.picture6 = pics[5]; c.picture7 = pics[6]; c.picture8 = pics[7];
                c.button = Button("button", root, 0, 0, -0.05f);
            });
            return root;
        }

        /// <summary>Three clocks: child 0 the hand, child 1 the ringing (off); the hands turn about "rotatearound" points at the clocks' centres.</summary>
        static GameObject SetClockLevel()
        {
            GameObject root = Obj("SetClock");
            Script<SetClock>(root, null, s =>
            {
                var clocks = new GameObject[3];
                var pivots = new GameObject[3];
                var boys = new GameObject[3];
                var buttons = new tk2dUIItem[3];
                int[] boySprites = { 9, 10, 7 };
                for (int i = 0; i < 3; i++)
                {
                    float x = -1.8f + 1.8f * i;
                    clocks[i] = Sprite("clock" + (i + 1), root, x, 1.5f, -0.01f);
                    Sprite("pointer", clocks[i], 0, 0, -0.01f);
                    Inactive(Sprite("ring", clocks[i], 0, 0, -0.02f));
                    pivots[i] = Obj("rotatearound" + (i + 1), root, x, 1.5f);
                    boys[i] = Sprite("boy" + (i + 1), root, x, -0.5f, -0.01f);
                    boys[i].GetComponent<tk2dSprite>().SetSprite(boySprites[i]);
                    buttons[i] = Button("button" + (i + 1), root, x, -3, -0.02f);
                }
                s.clock1 = clocks[0]; s.clock2 = clocks[1]; s.clock3 = clocks[2];
                s.rotatearound1 = pivots[0]; s.rotatearound2 = pivots[1]; s.rotatearound3 = pivots[2];
                s.boy1 = boys[0]; s.boy2 = boys[1]; s.boy3 = boys[2];
                s.button1 = buttons[0]; s.button2 = buttons[1]; s.button3 = buttons[2];
                s.timetext = Text("timetext", root, "", 0, 4.2f, -0.01f);
                s.judgementtext = Inactive(Text("judgementtext", root, "", 0, 3.4f, -0.01f).gameObject);
            });
            return root;
        }

        /// <summary>Six cake slots, the base at "Pos"; the cake and the score card are prefabs with a "scale" text.</summary>
        static GameObject StackCakeLevel()
        {
            GameObject root = Obj("StackCake");
            Script<StackCake>(root, null, s =>
            {
                s.randomNum = new float[6];
                s.scale = new int[6];
                s.cake = EngineHost.BuildAsset(() =>
                {
                    GameObject cake = Sprite("cake");
                    Text("scale", cake, "", 0, 0, -0.01f);
                    Script<stackClick>(cake);
                    return cake;
                });
                s.scole = EngineHost.BuildAsset(() =>
                {
                    GameObject card = Sprite("scole");
                    Text("scale", card, "", 0, 0, -0.01f);
                    return card;
                });
                s.cakeParent = Obj("cakeParent", root).transform;
                s.Pos = Obj("Pos", root, 0, -3, -0.01f).transform;
            });
            return root;
        }

        /// <summary>Two hold buttons, the battery's clipped fill, its text, and the lightning (off).</summary>
        static GameObject ChargeLevel()
        {
            GameObject root = Obj("charge");
            Script<charge>(root, c =>
            {
                c.lingtning1.SetActive(false);
                c.lingtning2.SetActive(false);
                c.hand.transform.localPosition = new Vector3(5, 0, -0.03f);
            }, c =>
            {
                c.button1 = Button("button1", root, -2, -3.5f, -0.02f);
                c.button2 = Button("button2", root, 2, -3.5f, -0.02f);
                c.kuangzi = Sprite("kuangzi", root, 0, 0.5f, -0.01f);
                c.chargeshow = Obj("chargeshow", c.kuangzi, 0, 0, -0.01f);
                c.chargeshow.AddComponent<tk2dClippedSprite>();
                c.charggenubtext = Text("charggenubtext", root, "0.0%", 0, 3, -0.01f);
            });
            return root;
        }

        /// <summary>The drum below the screen (it rises on start) with its two sticks; the hits left and the time.</summary>
        static GameObject DrumLevel()
        {
            GameObject root = Obj("Drum");
            Script<Drum>(root, null, d =>
            {
                d.wholedrum = Obj("wholedrum", root, 0, -7, -0.01f);
                d.realdrum = Sprite("realdrum", d.wholedrum);
                d.leftdrumstick = Sprite("leftdrumstick", d.wholedrum, -1.5f, 0, -0.01f);
                d.rightdrumstick = Sprite("rightdrumstick", d.wholedrum, 1.5f, 0, -0.01f);
                d.hitnubtext = Text("hitnubtext", root, "", -2, 4.2f, -0.01f);
                d.timetext = Text("timetext", root, "", 2, 4.2f, -0.01f);
            });
            return root;
        }

        /// <summary>
        /// The hand ("Fingers") and the five gaps "gap1".."gap5", each answering taps by its name
        /// (fingerClick), with a "num" badge (off until start) holding a "TextMesh"; pencil and mark are prefabs.
        /// </summary>
        static GameObject GoldenFingersLevel()
        {
            GameObject root = Obj("GoldenFingers");
            Script<GoldenFingers>(root, null, g =>
            {
                Script<fingerClick>(Sprite("Fingers", root, 0, -1, -0.01f));
                g.gap = new Transform[5];
                for (int i = 0; i < 5; i++)
                {
                    GameObject gap = Sprite("gap" + (i + 1), root, -2 + i, 0.5f, -0.02f);
                    Script<fingerClick>(gap);
                    GameObject num = Inactive(Sprite("num", gap, 0, 0.8f, -0.01f));
                    Text("TextMesh", num, "", 0, 0, -0.01f);
                    g.gap[i] = gap.transform;
                }
                g.isCanClick = new bool[5];
                g.pencil = EngineHost.BuildAsset(() => Sprite("pencil"));
                g.bud = EngineHost.BuildAsset(() => Sprite("bud"));
                g.timeTextMesh = Text("timeTextMesh", root, "", 0, 4.2f, -0.01f);
                g.timeTextMesh.gameObject.SetActive(false);
            });
            return root;
        }
    }
}
