/*
 * Turns each script line into simulated input or a printout of the live scene, working through
 * EngineHost to press keys, move the mouse and advance frames. Run reads the command word and
 * dispatches. Input commands then fall through to one EngineHost.Step, so their effect is seen in
 * the next frame. Inspect, show and unknown words print through Output without running a frame.
 * Find resolves names and Parent/Child paths for press, send and inspect, and Show walks the scene
 * tree printing paths in the same form Find accepts back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's input, one typed command a line (see README): each acts, then runs a frame.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Every message goes through this delegate, so replacing it redirects all command output at
    /// once.
    /// </summary>
    public static Action<string> Output = Console.WriteLine;

    /// <summary>Runs one command; false once the player quits.</summary>
    public static bool Run(string line)
    {
        // Splits into at most two parts, the command word and the rest, so `send Panel OnDone`
        // gives "send" and "Panel OnDone". Blank lines and lines starting with # are skipped
        // without running a frame.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap": Press(arg, true, true); break;
            case "down": Press(arg, true, false); break;
            case "up": Press(arg, false, true); break;
            case "drag": Drag(Numbers(arg, 4)); break;
            case "click": Click(Numbers(arg, 2)); break;
            // Presses, runs one frame with the key held, then releases. The Step after the switch
            // runs a second frame, which sees the release.
            case "key": EngineHost.PressKey(Key(arg)); EngineHost.Step(); EngineHost.ReleaseKey(Key(arg)); break;
            case "keydown": EngineHost.PressKey(Key(arg)); break;
            case "keyup": EngineHost.ReleaseKey(Key(arg)); break;
            case "gui": EngineHost.ClickGui(arg); break;
            // Hands the number to EngineHost.Run instead of the single Step below. A missing or
            // extra number, or a non-number, throws out of Run.
            case "wait": EngineHost.Run(Numbers(arg, 1)[0]); return !EngineHost.QuitRequested;
            case "pause": EngineHost.SendApplicationPause(true); break;
            case "resume": EngineHost.SendApplicationPause(false); break;
            case "spawn": Spawn(arg); break;
            case "send": Send(arg); break;
            // These return before the Step below, so looking at the scene never advances time.
            case "inspect": Inspect(arg); return true;
            case "show": Show(); return true;
            case "quit": return false;
            default: Output("unknown command: " + words[0]); return true;
        }
        EngineHost.Step();
        return !EngineHost.QuitRequested;
    }

    /// <summary>
    /// Parses exactly count space-separated floats with the invariant culture, so "0.5" reads the
    /// same on every locale. `drag 0 0 1 2` gives [0, 0, 1, 2], while `click 1` throws
    /// FormatException "expected 2 numbers".
    /// </summary>
    static float[] Numbers(string arg, int count)
    {
        float[] values = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        if (values.Length != count) throw new FormatException("expected " + count + " numbers");
        return values;
    }

    /// <summary>
    /// Case-insensitive, so "space" gives KeyCode.Space. An unknown name throws out of Enum.Parse.
    /// </summary>
    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

    /// <summary>
    /// The active object so named (or a path "Parent/Child"); among several, the newest that a
    /// press would reach, else the newest.
    /// </summary>
    public static GameObject Find(string name)
    {
        // Only the first slash splits. For "Root/Panel/Button", objects named "Root" are matched,
        // and "Panel/Button" is searched under each by Transform.Find, which walks the rest of the
        // path.
        int slash = name.IndexOf('/');
        string first = slash < 0 ? name : name.Substring(0, slash);
        var found = new List<GameObject>();
        foreach (GameObject go in EngineHost.LiveObjects())
        {
            if (go.name != first || !go.activeInHierarchy) continue;
            if (slash < 0) found.Add(go);
            else if (go.transform.Find(name.Substring(slash + 1)) is Transform t && t.gameObject.activeInHierarchy) found.Add(t.gameObject);
        }
        // Later matches in LiveObjects' order win, and one whose tk2dUIItem can press is
        // preferred. Null comes back when nothing matched.
        GameObject pressable = found.LastOrDefault(go => go.GetComponent<tk2dUIItem>() is tk2dUIItem item && item.CanPress);
        return pressable ?? found.LastOrDefault();
    }

    static void Press(string name, bool down, bool up)
    {
        GameObject go = Find(name);
        if (go == null) { Output("no active object named " + name); return; }
        tk2dUIItem item = go.GetComponent<tk2dUIItem>();
        if (item != null)
        {
            // Both flags give a click, only down a press, only up a release. A false result means
            // the item turned the input down.
            bool taken = down && up ? item.SimulateClick() : down ? item.SimulatePress() : item.SimulateRelease();
            if (!taken) Output(name + " ignores the press");
            return;
        }
        // Objects without a tk2dUIItem get the mouse messages directly. DontRequireReceiver lets
        // an object with no such handler pass without error.
        if (down) go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        if (up)
        {
            go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>A swipe from one world point to another: press, move over five frames, release.</summary>
    static void Drag(float[] p)
    {
        Camera camera = Camera.main;
        Vector3 from = camera.WorldToScreenPoint(new Vector3(p[0], p[1], 0)), to = camera.WorldToScreenPoint(new Vector3(p[2], p[3], 0));
        EngineHost.SetMousePosition(from);
        EngineHost.PressMouse(0);
        EngineHost.Step();
        // Five steps at i/5 put the pointer 20, 40, 60, 80 and 100 percent of the way, one frame
        // each. With the press frame and the frame Run adds after the release, a drag spans seven
        // frames.
        for (int i = 1; i <= 5; i++)
        {
            EngineHost.SetMousePosition(Vector3.Lerp(from, to, i / 5f));
            EngineHost.Step();
        }
        EngineHost.ReleaseMouse(0);
    }

    /// <summary>A tap of the mouse at a world point: pointer there, pressed for a frame, released.</summary>
    static void Click(float[] p)
    {
        EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(p[0], p[1], 0)));
        EngineHost.PressMouse(0);
        EngineHost.Step();
        EngineHost.ReleaseMouse(0);
    }

    static void Spawn(string path)
    {
        // An unknown path, or one that loads something other than a GameObject, is reported. The
        // copy keeps the prefab's own place.
        if (Resources.Load(path) is GameObject prefab) UnityEngine.Object.Instantiate(prefab);
        else Output("no prefab " + path);
    }

    /// <summary>`send NAME MESSAGE`: the message that engine content (not here) would send to the object.</summary>
    static void Send(string arg)
    {
        // Name and message split at the first space. A single word leaves p with one entry, so
        // nothing is looked up and the whole argument is reported.
        string[] p = arg.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        GameObject go = p.Length == 2 ? Find(p[0]) : null;
        if (go == null) Output("no active object named " + arg);
        else go.SendMessage(p[1], SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>What `show` leaves out of one object: its place, turn, scale, alpha, texture, camera fit or anchor.</summary>
    static void Inspect(string name)
    {
        GameObject go = Find(name);
        if (go == null) { Output("no active object named " + name); return; }
        Transform t = go.transform;
        var line = new StringBuilder(name + " at " + t.position + " turned " + t.eulerAngles + " scale " + t.localScale);
        if (go.GetComponent<tk2dBaseSprite>() is tk2dBaseSprite s) line.Append(" alpha " + s.color.a.ToString("0.00", CultureInfo.InvariantCulture));
        if (go.GetComponent<Renderer>() is Renderer r && !r.enabled) line.Append(" (hidden)");
        if (go.GetComponent<Animation>() is Animation a) line.Append(a.isPlaying ? " animation playing" : " animation stopped");
        if (go.GetComponent<GUITexture>() is GUITexture g)
            line.Append(g.texture is Texture2D tex ? " texture " + tex.width + "x" + tex.height + " read at " + tex.readArea.x + "," + tex.readArea.y : " no texture");
        if (go.GetComponent<tk2dCamera>() is tk2dCamera c) line.Append(" fit " + c.resolutionOverride[0].autoScaleMode);
        if (go.GetComponent<tk2dCameraAnchor>() is tk2dCameraAnchor k) line.Append(" anchored to " + (k.anchorCamera == null ? "none" : k.anchorCamera.name));
        Output(line.ToString());
    }

    /// <summary>Prints the active objects that show something: texts, named sprites, buttons, animations.</summary>
    static void Show()
    {
        Output(string.Format(CultureInfo.InvariantCulture, "-- time {0:0.00} s, time scale {1} --", Time.time, Time.timeScale));
        foreach (GameObject go in EngineHost.LiveObjects())
            if (go.transform.parent == null && go.activeInHierarchy) Show(go, go.name);
        if (EngineHost.GuiButtons.Count > 0) Output("GUI buttons: " + string.Join(", ", EngineHost.GuiButtons));
    }

    /// <summary>An audio source: its clip, whether it plays, its volume, and its one-shots.</summary>
    static string Audio(AudioSource a)
    {
        IList<AudioClip> shots = EngineHost.OneShots(a);
        // The 0.## format drops trailing zeros, so volume 1 prints as "1" and 0.25 as "0.25". Only
        // the most recent one-shot is named.
        return string.Format(CultureInfo.InvariantCulture, " audio {0}{1}, volume {2:0.##}{3}", a.clip == null ? "-" : a.clip.name,
            a.isPlaying ? " playing" : "", a.volume, shots.Count == 0 ? "" : ", " + shots.Count + " one-shots, last " + shots[shots.Count - 1].name);
    }

    /// <summary>How much of a clipped sprite its clip rect leaves in view, in percent.</summary>
    static int Shown(Rect r)
    {
        // Intersects the rect with the unit square on each axis and multiplies the two overlaps.
        // For example, x 0.5 with width 1 gives min(1.5, 1) - max(0.5, 0) = 0.5, and y 0 with
        // height 1 gives 1, so the result is 50. Clamp01 turns a rect wholly outside into 0.
        return (int)Math.Round(100 * Mathf.Clamp01(Math.Min(r.x + r.width, 1) - Math.Max(r.x, 0)) * Mathf.Clamp01(Math.Min(r.y + r.height, 1) - Math.Max(r.y, 0)));
    }

    static void Show(GameObject go, string path)
    {
        var line = new StringBuilder();
        if (go.GetComponent<tk2dTextMesh>() is tk2dTextMesh text) line.Append(" \"" + text.text + "\"");
        // A sprite id of 0 is left out, so only sprites set to another id are named.
        if (go.GetComponent<tk2dBaseSprite>() is tk2dBaseSprite sprite && sprite.spriteId != 0) line.Append(" sprite " + sprite.spriteName);
        if (go.GetComponent<tk2dClippedSprite>() is tk2dClippedSprite clip) line.Append(" " + Shown(clip.ClipRect) + "% shown");
        if (go.GetComponent<tk2dSpriteAnimator>() is tk2dSpriteAnimator anim && anim.Playing) line.Append(" playing " + anim.clipName);
        if (go.GetComponent<tk2dUIItem>() is tk2dUIItem item) line.Append(item.CanPress ? " [button]" : " [button, off]");
        if (go.GetComponent<AudioSource>() is AudioSource audio) line.Append(Audio(audio));
        // Objects with nothing to show print no line, but their children are still walked below.
        // "(hidden)" is only added to a line that is printed anyway.
        if (line.Length > 0)
        {
            if (go.GetComponent<Renderer>() is Renderer r && !r.enabled) line.Append(" (hidden)");
            Output(path + line);
        }
        // Children are visited only if active themselves. Since the walk starts at active roots,
        // that matches activeInHierarchy. The path grows as Parent/Child, which Find accepts back.
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, path + "/" + child.name);
    }
}
