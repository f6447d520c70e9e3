// Stand-in for Unity 4's runtime services: Time, Input (set by the host), Screen, Application
// (scenes registered by the host), Debug, PlayerPrefs (a file or memory), Resources (assets
// registered by the host, data read from Resources/*.json) and WWW (a real HTTP GET through the
// proxy that EngineHost.WwwProxy names).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_Time, s_DeltaTime, s_UnscaledDeltaTime, s_TimeScale = 1f, s_Realtime;
        internal static int s_FrameCount;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return s_Realtime; } }
        /// <summary>
        /// This always returns 0.02 and has no setter, while Unity's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }
    }

    /// <summary>
    /// Only these five codes are defined. Their numbers match Unity's KeyCode, which has many more.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27, A = 97, D = 100, Mouse0 = 323 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
        public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
    }

    public static class Input
    {
        internal static Vector3 s_MousePosition;
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
        internal static Touch[] s_Touches = new Touch[0];
        internal static readonly List<Touch> s_PendingTouches = new List<Touch>();

        static KeyCode Mouse(int button) { return (KeyCode)((int)KeyCode.Mouse0 + button); }

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(Mouse(button)); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(Mouse(button)); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(Mouse(button)); }

        /// <summary>Applies the host's presses and releases to the frame that starts.</summary>
        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode k in s_PendingDown) { s_Down.Add(k); s_Held.Add(k); }
            foreach (KeyCode k in s_PendingUp) { if (s_PendingDown.Contains(k)) continue; s_Up.Add(k); s_Held.Remove(k); }
            s_PendingDown.Clear();
            s_PendingUp.RemoveWhere(k => s_Up.Contains(k));
            s_Touches = s_PendingTouches.ToArray();
            s_PendingTouches.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These start at 1080 by 1920 and change only through these internal fields, while Unity
        /// reports the real screen size.
        /// </summary>
        internal static int s_Width = 1080, s_Height = 1920;
        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public sealed class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal bool m_Done;
        internal string m_Scene;
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Progress; } }
    }

    public static class Application
    {
        internal static int s_LoadedLevel = -1;
        /// <summary>
        /// This is always Android here, while Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int loadedLevel { get { return s_LoadedLevel; } }
        public static string loadedLevelName { get { return s_LoadedLevel < 0 ? "" : EngineHost.s_SceneNames[s_LoadedLevel]; } }

        public static void LoadLevel(int index) { EngineHost.s_PendingScene = EngineHost.s_SceneNames[index]; }
        public static void LoadLevel(string name) { EngineHost.s_PendingScene = name; }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation { m_Scene = levelName };
            EngineHost.s_AsyncLoads.Add(op);
            return op;
        }

        public static void Quit() { EngineHost.s_QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Write("", message); }
        public static void LogWarning(object message) { EngineHost.Write("Warning: ", message); }
        public static void LogError(object message) { EngineHost.Write("Error: ", message); }
        public static void LogException(Exception exception) { EngineHost.ReportException(exception); }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> s_Values = new Dictionary<string, object>();
        internal static string s_File;
        internal static bool s_Dirty;

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return s_Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void DeleteKey(string key) { s_Dirty |= s_Values.Remove(key); }
        public static void DeleteAll() { s_Values.Clear(); s_Dirty = true; }

        static void Set(string key, object value)
        {
            if (s_Values.TryGetValue(key, out object old) && old.Equals(value)) return;
            s_Values[key] = value;
            s_Dirty = true;
        }

        /// <summary>Writes the prefs file, when the host names one.</summary>
        public static void Save()
        {
            s_Dirty = false;
            if (s_File == null) return;
            var rows = new Dictionary<string, string[]>();
            foreach (var kv in s_Values)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                string text = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
                rows[kv.Key] = new[] { type, text };
            }
            File.WriteAllText(s_File, JsonSerializer.Serialize(rows));
        }

        internal static void Load(string file)
        {
            s_File = file;
            s_Values.Clear();
            if (file == null || !File.Exists(file)) return;
            var rows = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file));
            foreach (var kv in rows)
            {
                string type = kv.Value[0], text = kv.Value[1];
                s_Values[kv.Key] = type == "int" ? int.Parse(text) : type == "float"
                    ? (object)float.Parse(text, System.Globalization.CultureInfo.InvariantCulture) : text;
            }
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = EngineHost.LoadResource(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        internal static Object LoadData(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            var options = new JsonSerializerOptions { IncludeFields = true };
            var asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, options);
            asset.name = path;
            return asset;
        }
    }

    public sealed class WWW : IDisposable
    {
        readonly Task<string> m_Task;
        readonly string m_Url;

        public WWW(string url)
        {
            m_Url = url;
            m_Task = Get(url);
        }

        static async Task<string> Get(string url)
        {
            // Unity's WWW connects directly. Here a request with no proxy fails at once, error
            // then gives this message, and any request is cut off after ten seconds.
            if (string.IsNullOrEmpty(EngineHost.WwwProxy)) throw new InvalidOperationException("no proxy is set (EngineHost.WwwProxy)");
            var handler = new HttpClientHandler { Proxy = new WebProxy(EngineHost.WwwProxy), UseProxy = true };
            using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
            {
                HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false);
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Task.IsCompleted; } }
        /// <summary>A coroutine yielding the request resumes with the reply: frames here run faster than real time.</summary>
        internal bool WaitDone() { return ((IAsyncResult)m_Task).AsyncWaitHandle.WaitOne(); }
        public string text { get { return m_Task.IsCompletedSuccessfully ? m_Task.Result : ""; } }

        public string error
        {
            get
            {
                if (!m_Task.IsCompleted || m_Task.IsCompletedSuccessfully) return null;
                Exception e = m_Task.Exception?.GetBaseException();
                return e != null ? e.Message : "cancelled";
            }
        }

        /// <summary>
        /// This does nothing here, while Unity's Dispose aborts a request still running and frees
        /// it.
        /// </summary>
        public void Dispose() { }
    }
}
