/*
 * Registers one-off prefabs and the guide loops. Each is built as a bare root with its script and
 * only the children that script looks up. Scripts that raise input events or scene messages get a
 * ListenerStandIn, which subscribes at Start and, for UserInput, writes its counts into the
 * object's own text every frame. Clickable builds a sprite with a collider and a script. Place
 * moves a bound part to a fixed spot at z -0.01.
 */
using UnityEngine;
using static Build;

/// <summary>
/// The smaller scripts and the guide loops that no level uses: scripts that nothing in the code opens,
/// reached with `spawn NAME` (the guides as `spawn Guide/NAME`). The title's decorations and
/// CameraController are in the title prefab and the scenes; Shine is in OverScene.
/// </summary>
public static partial class Prefabs
{
    static partial void RegisterSmallerScripts()
    {
        Prefab<MessengerHelper>("MessengerHelper");
        Prefab("MessageSender", () =>
        {
            GameObject go = Obj("MessageSender");
            go.AddComponent<MessageSender>();
            // MessageSender's scene messages are logged by the ListenerStandIn on the same object.
            go.AddComponent<ListenerStandIn>();
            return go;
        });
        Prefab("UserInput", () =>
        {
            GameObject go = Obj("UserInput");
            go.AddComponent<UserInput>();
            // The text mesh is where ListenerStandIn writes UserInput's counts.
            go.AddComponent<tk2dTextMesh>();
            go.AddComponent<ListenerStandIn>();
            return go;
        });
        // Unity sends the mouse messages only to objects with a collider.
        Prefab("GamePause", () => Clickable<GamePause>("GamePause"));
        Prefab("Restart", () => Clickable<Restart>("Restart"));
        Prefab<ManualManager>("ManualManager", m => m.QuitText.transform.localPosition = new Vector3(0, -0.5f, 0));
        Prefab("CutShot", () =>
        {
            GameObject root = Obj("CutShot");
            Script<CutShot>(root, pre: c =>
            {
                var t = new GUITexture[4];
                // Each GUITexture's object sits at 0.5, 0.5, the middle of the screen in the
                // viewport coordinates GUITexture positions use.
                for (int i = 0; i < 4; i++) t[i] = Obj("Texture" + (i + 1), root, 0.5f, 0.5f).AddComponent<GUITexture>();
                c.Texture1 = t[0]; c.Texture2 = t[1]; c.Texture3 = t[2]; c.Texture4 = t[3];
            });
            return root;
        });
        Prefab<TextTest>("TextTest");
        Prefab("AnchorController", () =>
        {
            GameObject go = Obj("AnchorController");
            go.AddComponent<tk2dCameraAnchor>();
            go.AddComponent<AnchorController>();
            return go;
        });
        Prefab("LightShine", () =>
        {
            GameObject go = Sprite("LightShine");
            Script<LightShine>(go, l => { l.fadeSpeed = 0.02f; l.Num = 2; });
            return go;
        });
        // Eyee picks its blink by sprite id: 5 blue, 7 red, 9 green.
        Prefab("Eyee", () =>
        {
            GameObject root = Obj("Eyee");
            string[] colors = { "blue", "red", "green" };
            for (int i = 0; i < 3; i++)
            {
                // Eyes stand one unit apart at x -1, 0 and 1, with sprite ids 5 + 2i: 5, 7 and 9.
                GameObject eye = Sprite(colors[i], root, i - 1f);
                eye.GetComponent<tk2dSprite>().SetSprite(5 + 2 * i);
                eye.AddComponent<tk2dSpriteAnimator>();
                eye.AddComponent<Eyee>();
            }
            return root;
        });
        GuideLoops();
    }

    /// <summary>
    /// Makes a sprite named for the prefab, then adds a Collider and the script T to the same
    /// object.
    /// </summary>
    static GameObject Clickable<T>(string name) where T : MonoBehaviour
    {
        GameObject go = Sprite(name);
        go.AddComponent<Collider>();
        go.AddComponent<T>();
        return go;
    }

    /// <summary>
    /// Sets the local position in the parent's space, always at z -0.01.
    /// </summary>
    static void Place(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y, -0.01f); }

    static void GuideLoops()
    {
        Prefab<BuildBlock>("Guide/BuildBlock", b =>
        {
            Place(b.question, -2, 1);
            Place(b.finger, -1, -1);
            Place(b.answers.gameObject, 0, 0);
            // grade starts inactive, as success does in UpStair below.
            Inactive(b.grade);
        });
        Prefab<BuildHouse>("Guide/BuildHouse", b => { Place(b.woodblock, 0, -1); Place(b.finger, 0, -2); });
        Prefab("Guide/Drive", () =>
        {
            GameObject root = Obj("Drive");
            Sprite("DriveBG", root);
            // The arrows are plain sprites with no script. Only the finger and man are placed
            // through Drive's fields.
            Sprite("upArrow", root, -1.5f, -3);
            Sprite("downArrow", root, 1.5f, -3);
            Script<Drive>(root, d => { Place(d.finger, -1.5f, -3.2f); Place(d.man, 0, -1); });
            return root;
        });
        Prefab<JumpWood>("Guide/JumpWood", j =>
        {
            Place(j.wood10.gameObject, -1, -1);
            Place(j.wood11.gameObject, 1, -1);
            Place(j.wood20.gameObject, -1, 0.5f);
            Place(j.boy.gameObject, 0, -1.5f);
            Place(j.hand1.gameObject, 1.3f, -3);
            Place(j.hand2.gameObject, -1.3f, -3);
        });
        Prefab<Soap>("Guide/Soap", s => Place(s.phone, 1.5f, 0));
        Prefab("Guide/UpStair", () =>
        {
            GameObject root = Obj("UpStair");
            Sprite("redbtn", root, -1, -3);
            Sprite("greenbtn", root, 1, -3);
            Script<UpStair>(root, u =>
            {
                Place(u.finger, -1, -3.2f);
                Place(u.boy, 0, -2);
                Inactive(u.success);
            });
            return root;
        });
    }
}

/// <summary>
/// Plays the part of the scene scripts that would listen (none here does): logs the Messenger's
/// scene messages that MessageSender broadcasts, and counts UserInput's events on its text.
/// </summary>
public class ListenerStandIn : MonoBehaviour
{
    int downs, ups;

    /// <summary>
    /// Subscribes only to what the object carries: the scene messages when a MessageSender is on
    /// it, the touch events when a UserInput is.
    /// </summary>
    void Start()
    {
        if (GetComponent<MessageSender>() != null)
        {
            // Both handlers only log the scene name, plus the delay for switchSceneDelay.
            Messenger.AddListener<string>("switchScene", s => Debug.Log("switchScene " + s));
            Messenger.AddListener<string, float>("switchSceneDelay", (s, d) => Debug.Log("switchSceneDelay " + s + " " + d));
        }
        if (GetComponent<UserInput>() is UserInput input)
        {
            // Each touchDown or touchUp event adds one to its counter.
            input.touchDown += () => downs++;
            input.touchUp += () => ups++;
        }
    }

    void Update()
    {
        // Rewrites the text every frame, for example "touchDown 2, touchUp 1, accepting" while
        // AcceptUserInput is true. It expects the tk2dTextMesh that the UserInput prefab adds.
        if (GetComponent<UserInput>() is UserInput input)
            GetComponent<tk2dTextMesh>().text = "touchDown " + downs + ", touchUp " + ups + (input.AcceptUserInput ? ", accepting" : "");
    }
}
