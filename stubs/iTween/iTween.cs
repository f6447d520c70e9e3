// Replacement of the iTween plug-in, written for this project: only the members the game's scripts call.
// Each tween is an iTween component on the tweened object, advanced in its Update. Hashtable keys are
// read without regard to case and ints or doubles are accepted where floats are expected.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

[NotCloned]
public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeInExpo, easeOutExpo, easeInOutBack, easeInOutQuart, easeInQuint, easeOutBack, easeOutQuart, easeInBack }

    public enum LoopType { none, loop, pingPong }

    /// <summary>Run when the tween really starts (after its delay): captures the start values and returns
    /// what applies a point of the cycle, given as the linear fraction p and its eased value e.</summary>
    delegate Action<float, float> Starter(iTween tween);

    string m_Kind;
    Hashtable m_Args;
    Starter m_Starter;
    Action<float, float> m_Apply;
    float m_Time, m_Wait, m_Run;
    EaseType m_Ease;
    LoopType m_Loop;
    bool m_Unscaled, m_Started, m_Reverse, m_Done;

    // ---- the functions the scripts call -------------------------------------------------------

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }

    /// <summary>To the world "position", or to the world height "y" alone.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args, EaseType.easeOutExpo, t =>
        {
            Vector3 from = t.transform.position, to = t.Has("position") ? t.Vec("position") : from;
            if (t.Has("y")) to.y = t.Float("y", 0f);
            return (p, e) => t.transform.position = Vector3.LerpUnclamped(from, to, e);
        });
    }

    public static void MoveBy(GameObject target, Vector3 amount, float time) { MoveBy(target, Hash("amount", amount, "time", time)); }

    /// <summary>By "amount" in the object's own axes.</summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, "move", args, EaseType.easeOutExpo, t => Translate(t, t.Vec("amount"), Space.Self, false));
    }

    public static void MoveAdd(GameObject target, Vector3 amount, float time) { MoveAdd(target, Hash("amount", amount, "time", time)); }

    /// <summary>By "amount" in world axes.</summary>
    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, "move", args, EaseType.easeOutExpo, t => Translate(t, t.Vec("amount"), Space.World, false));
    }

    /// <summary>Springs out by "amount" and back to where it started.</summary>
    public static void PunchPosition(GameObject target, Hashtable args)
    {
        Launch(target, "punch", args, EaseType.easeOutExpo, t => Translate(t, t.Vec("amount"), Space.Self, true));
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }

    /// <summary>Interpolates the Euler angles from eulerAngles to "rotation". As in iTween, an axis more
    /// than half a turn away is corrected by one turn (so 350 to 10 turns +20, and 0 to 1080 turns 720).</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, "rotate", args, EaseType.easeOutExpo, t =>
        {
            Vector3 from = t.transform.eulerAngles, to = t.Vec("rotation");
            to = new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
            return (p, e) => t.transform.eulerAngles = Vector3.LerpUnclamped(from, to, e);
        });
    }

    /// <summary>Adds "amount" Euler degrees in the object's own axes.</summary>
    public static void RotateAdd(GameObject target, Vector3 amount, float time)
    {
        Launch(target, "rotate", Hash("amount", amount, "time", time), EaseType.easeOutExpo, t =>
        {
            Vector3 done = Vector3.zero;
            return (p, e) => { Vector3 now = amount * e; t.transform.Rotate(now - done, Space.Self); done = now; };
        });
    }

    /// <summary>Shakes the rotation randomly by up to "amount" degrees, decaying to the start each cycle.</summary>
    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, "shake", args, EaseType.easeOutExpo, t =>
        {
            Quaternion from = t.transform.rotation;
            Vector3 amount = t.Vec("amount");
            return (p, e) =>
            {
                Vector3 a = amount * (1f - p);
                t.transform.rotation = from * Quaternion.Euler(UnityEngine.Random.Range(-a.x, a.x),
                    UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
            };
        });
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args, EaseType.easeOutExpo, t => Scale(t, t.Vec("scale")));
    }

    /// <summary>Multiplies the local scale by "amount".</summary>
    public static void ScaleBy(GameObject target, Vector3 amount, float time)
    {
        Launch(target, "scale", Hash("time", time), EaseType.easeOutExpo, t => Scale(t, Vector3.Scale(t.transform.localScale, amount)));
    }

    /// <summary>Sets "scale" at once and tweens back to the current local scale.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Vector3 original = target.transform.localScale;
        target.transform.localScale = Launch(target, "scale", args, EaseType.easeOutExpo, t => Scale(t, original)).Vec("scale");
    }

    /// <summary>Tweens the volume of the object's AudioSource to "volume" (linear unless given).</summary>
    public static void AudioTo(GameObject target, Hashtable args)
    {
        Launch(target, "audio", args, EaseType.linear, t =>
        {
            AudioSource source = t.GetComponent<AudioSource>();
            if (source == null) return (p, e) => { };
            float from = source.volume, to = t.Float("volume", from);
            return (p, e) => source.volume = from + (to - from) * e;
        });
    }

    /// <summary>Sends "onupdate" every frame to the object with the value between "from" and "to"
    /// (float, Color or Vector3). Value tweens never stop one another.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, "value", args, EaseType.easeOutExpo, t =>
        {
            object from = t.m_Args["from"], to = t.m_Args["to"];
            string method = t.m_Args["onupdate"] as string;
            return (p, e) =>
            {
                object value;
                if (from is Color c0 && to is Color c1) value = c0 + (c1 - c0) * e;
                else if (from is Vector3 v0 && to is Vector3 v1) value = Vector3.LerpUnclamped(v0, v1, e);
                else { float f0 = ToFloat(from), f1 = ToFloat(to); value = f0 + (f1 - f0) * e; }
                if (method != null) t.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            };
        });
    }

    /// <summary>Ends every tween on the object where it is.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.Kill();
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.enabled = false;
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) t.enabled = true;
    }

    // ---- the tween ---------------------------------------------------------------------------

    static iTween Launch(GameObject target, string kind, Hashtable args, EaseType ease, Starter starter)
    {
        iTween t = target.AddComponent<iTween>();
        t.m_Kind = kind;
        t.m_Starter = starter;
        t.m_Args = new Hashtable();
        foreach (DictionaryEntry entry in args)
            t.m_Args[entry.Key is string key ? key.ToLowerInvariant() : entry.Key] = entry.Value;
        t.m_Time = t.Float("time", 1f);
        t.m_Wait = t.Float("delay", 0f);
        t.m_Ease = t.m_Args["easetype"] is EaseType e ? e : ease;
        t.m_Loop = t.m_Args["looptype"] is LoopType l ? l : LoopType.none;
        t.m_Unscaled = t.m_Args["ignoretimescale"] is bool b && b;
        return t;
    }

    void Start()
    {
        if (m_Wait <= 0f) Begin();
    }

    void Update()
    {
        if (m_Done) return;
        float dt = m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!m_Started)
        {
            m_Wait -= dt;
            if (m_Wait > 1e-5f) return;
            dt = Math.Max(0f, -m_Wait);
            Begin();
        }
        m_Run += dt;
        if (m_Run < m_Time - 1e-5f)
        {
            Apply(m_Run / m_Time);
            return;
        }
        // A cycle ends: its end value, the callback, then the next cycle or the end of the tween.
        Apply(1f);
        if (m_Loop == LoopType.none) m_Done = true;
        Complete();
        if (m_Loop == LoopType.none) { Destroy(this); return; }
        if (m_Done) return;
        m_Run = m_Time > 0f ? Math.Max(0f, m_Run - m_Time) : 0f;
        if (m_Loop == LoopType.pingPong) m_Reverse = !m_Reverse;
        else Apply(0f);
    }

    /// <summary>Starts for real: stops a running tween of the same kind, then captures the start values.</summary>
    void Begin()
    {
        m_Started = true;
        if (m_Kind != "value")
            foreach (iTween other in GetComponents<iTween>())
                if (!ReferenceEquals(other, this) && other.m_Started && !other.m_Done && other.m_Kind == m_Kind) other.Kill();
        m_Apply = m_Starter(this);
    }

    void Apply(float p)
    {
        if (m_Reverse) p = 1f - p;
        m_Apply(p, Ease(m_Ease, p));
    }

    void Complete()
    {
        string method = m_Args["oncomplete"] as string;
        GameObject target = m_Args["oncompletetarget"] as GameObject ?? gameObject;
        if (method != null && target != null) target.SendMessage(method, m_Args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }

    void Kill()
    {
        m_Done = true;
        Destroy(this);
    }

    bool Has(string key) { return m_Args.ContainsKey(key); }

    float Float(string key, float fallback) { return Has(key) ? ToFloat(m_Args[key]) : fallback; }

    Vector3 Vec(string key) { return m_Args[key] is Vector3 v ? v : Vector3.zero; }

    static float ToFloat(object value) { return Convert.ToSingle(value, CultureInfo.InvariantCulture); }

    static Action<float, float> Scale(iTween t, Vector3 to)
    {
        Vector3 from = t.transform.localScale;
        return (p, e) => t.transform.localScale = Vector3.LerpUnclamped(from, to, e);
    }

    /// <summary>Moves by the change since the last frame, so the tween adds to other motion.</summary>
    static Action<float, float> Translate(iTween t, Vector3 amount, Space space, bool punch)
    {
        Vector3 done = Vector3.zero;
        return (p, e) =>
        {
            Vector3 now = amount * (punch ? Punch(p) : e);
            t.transform.Translate(now - done, space);
            done = now;
        };
    }

    static float Turn(float from, float to)
    {
        float d = to - from;
        return d > 180f ? to - 360f : d < -180f ? to + 360f : to;
    }

    // ---- easing: the standard curves from 0 at p = 0 to 1 at p = 1 ------------------------------

    const float Back = 1.70158f;

    static float Ease(EaseType ease, float p)
    {
        float q = 1f - p;
        switch (ease)
        {
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeInQuint: return p * p * p * p * p;
            case EaseType.easeOutQuart: return 1f - q * q * q * q;
            case EaseType.easeInOutQuart: return p < 0.5f ? 8f * p * p * p * p : 1f - 8f * q * q * q * q;
            case EaseType.easeInExpo: return p <= 0f ? 0f : Mathf.Pow(2f, 10f * (p - 1f));
            case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
            case EaseType.easeInBack: return p * p * ((Back + 1f) * p - Back);
            case EaseType.easeOutBack: return 1f - q * q * ((Back + 1f) * q - Back);
            case EaseType.easeInOutBack:
                const float s = Back * 1.525f;
                return p < 0.5f ? 2f * p * p * ((s + 1f) * 2f * p - s) : 1f - 2f * q * q * ((s + 1f) * 2f * q - s);
            default: return p;
        }
    }

    /// <summary>A spring released at p = 0: a sine of period 0.3 decaying as 2^(-10p), 0 at both ends.</summary>
    static float Punch(float p)
    {
        if (p <= 0f || p >= 1f) return 0f;
        return Mathf.Pow(2f, -10f * p) * Mathf.Sin(2f * Mathf.PI * p / 0.3f);
    }
}
