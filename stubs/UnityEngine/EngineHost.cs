// The engine stand-in's core and its host interface: the host (the Player or a test) registers
// scenes, prefabs and data, loads scene 0, steps frames of a fixed length, sets input and resets
// everything. Inside: object registry, lifecycle messages, cloning Instantiate, end-of-frame
// Destroy, coroutines, Invoke, SendMessage and scene loading, as Unity 4 does them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
            public bool cancelled;
        }

        // ---- settings and output --------------------------------------------------------------

        /// <summary>Length of one frame in seconds of real time.</summary>
        public static float FrameTime = 0.02f;

        /// <summary>The proxy every WWW request goes through, e.g. "http://127.0.0.1:8080".</summary>
        public static string WwwProxy;

        /// <summary>Where Debug.Log lines go (the Player prints them).</summary>
        public static Action<string> LogSink;

        public static readonly List<string> LogLines = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static bool QuitRequested { get { return s_QuitRequested; } }

        // ---- state ----------------------------------------------------------------------------

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_TimedDestroys = new List<KeyValuePair<Object, float>>();
        static readonly List<string[]> s_NamedMessages = new List<string[]>();
        internal static readonly List<string> s_SceneNames = new List<string>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_DataTypes = new Dictionary<string, Type>();
        internal static readonly List<AsyncOperation> s_AsyncLoads = new List<AsyncOperation>();
        internal static string s_PendingScene;
        internal static bool s_QuitRequested;
        internal static readonly List<string> s_GuiButtons = new List<string>();
        internal static string s_GuiClick;
        static List<GameObject> s_Deferred;
        static int s_AssetDepth;
        static float s_FixedTime;
        static readonly Dictionary<string, MethodInfo> s_MethodCache = new Dictionary<string, MethodInfo>();

        internal static bool BuildingAssets { get { return s_AssetDepth > 0; } }

        // ---- host: registration -----------------------------------------------------------------

        /// <summary>Registers a scene; the build order gives its index.</summary>
        public static void RegisterScene(string name, Action build)
        {
            s_SceneNames.Add(name);
            s_Scenes[name] = build;
        }

        /// <summary>Builds an asset (a prefab): its objects get no lifecycle and are not in any scene.</summary>
        public static T BuildAsset<T>(Func<T> build) where T : Object
        {
            s_AssetDepth++;
            try { return build(); }
            finally { s_AssetDepth--; }
        }

        /// <summary>Makes an asset loadable with Resources.Load(path).</summary>
        public static void RegisterResource(string path, Object asset)
        {
            if (asset is GameObject go && string.IsNullOrEmpty(go.name)) go.name = path;
            s_Resources[path] = asset;
        }

        /// <summary>Makes Resources.Load(path) read Resources/path.json as a ScriptableObject of the type.</summary>
        public static void RegisterData(string path, Type type) { s_DataTypes[path] = type; }

        public static AudioClip CreateClip(string name) { return new AudioClip { name = name }; }

        /// <summary>The clips the source has played with PlayOneShot, in order.</summary>
        public static IList<AudioClip> OneShots(AudioSource source) { return source.m_OneShots.AsReadOnly(); }

        internal static Object LoadResource(string path)
        {
            if (s_Resources.TryGetValue(path, out Object asset)) return asset;
            if (!s_DataTypes.TryGetValue(path, out Type type)) return null;
            asset = Resources.LoadData(path, type);
            if (asset != null) s_Resources[path] = asset;
            return asset;
        }

        // ---- host: running ----------------------------------------------------------------------

        /// <summary>Clears every object, registry, time, input and pref; prefs then live in the file named, or in memory.</summary>
        public static void Reset(string prefsFile = null, int randomSeed = 0)
        {
            foreach (GameObject go in s_Objects)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear();
            s_DestroyQueue.Clear(); s_TimedDestroys.Clear(); s_NamedMessages.Clear();
            s_SceneNames.Clear(); s_Scenes.Clear(); s_Resources.Clear(); s_DataTypes.Clear(); s_AsyncLoads.Clear();
            s_PendingScene = null; s_QuitRequested = false; s_GuiButtons.Clear(); s_GuiClick = null;
            s_Deferred = null; s_AssetDepth = 0; s_FixedTime = 0;
            LogLines.Clear(); Exceptions.Clear();
            Time.s_Time = Time.s_DeltaTime = Time.s_UnscaledDeltaTime = Time.s_Realtime = 0f;
            Time.s_TimeScale = 1f; Time.s_FrameCount = 0;
            Input.s_Held.Clear(); Input.s_Down.Clear(); Input.s_Up.Clear(); Input.s_PendingDown.Clear(); Input.s_PendingUp.Clear();
            Input.s_PendingTouches.Clear(); Input.s_Touches = new Touch[0]; Input.s_MousePosition = Vector3.zero;
            Application.s_LoadedLevel = -1;
            Random.seed = randomSeed;
            PlayerPrefs.Load(prefsFile);
        }

        /// <summary>Loads a scene at once (the first scene, at start).</summary>
        public static void LoadScene(string name)
        {
            s_PendingScene = name;
            FinishPendingLoad();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // Every frame lasts exactly FrameTime of real time, while Unity's frame lengths vary.
            // deltaTime is that length scaled by timeScale.
            float dt = FrameTime;
            Time.s_FrameCount++;
            Time.s_UnscaledDeltaTime = dt;
            Time.s_Realtime += dt;
            Time.s_DeltaTime = dt * Time.s_TimeScale;
            Time.s_Time += Time.s_DeltaTime;
            Input.BeginFrame();
            DeliverMessages();

            s_FixedTime += Time.s_DeltaTime;
            // FixedUpdate runs in fixed 0.02 s steps, Unity's default timestep, with no cap on
            // steps per frame like Unity's maximumDeltaTime. At a FrameTime of 0.02 and a time
            // scale of 1, it runs once per frame.
            while (s_FixedTime >= 0.02f - 1e-6f)
            {
                s_FixedTime -= 0.02f;
                ForEachRunning("FixedUpdate");
            }
            // Start runs after this frame's FixedUpdate pass, so a new behaviour misses
            // FixedUpdate in its first frame. In Unity, Start comes before FixedUpdate.
            RunStarts();
            ForEachRunning("Update");
            RunInvokes();
            RunCoroutines(false);
            s_GuiButtons.Clear();
            // OnGUI runs once per frame, while Unity calls it once for each GUI event, including
            // at least layout and repaint.
            ForEachRunning("OnGUI");
            s_GuiClick = null;
            AdvanceAsyncLoads();
            RunCoroutines(true);
            EndOfFrame();
        }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames && !s_QuitRequested; i++) Step();
        }

        public static void SetMousePosition(Vector3 screenPosition) { Input.s_MousePosition = screenPosition; }
        public static void PressKey(KeyCode key) { Input.s_PendingDown.Add(key); }
        public static void ReleaseKey(KeyCode key) { Input.s_PendingUp.Add(key); }
        public static void PressMouse(int button) { PressKey(KeyCode.Mouse0 + button); }
        public static void ReleaseMouse(int button) { ReleaseKey(KeyCode.Mouse0 + button); }
        public static void AddTouch(Touch touch) { Input.s_PendingTouches.Add(touch); }
        public static void SetScreen(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }

        /// <summary>Clicks the OnGUI button so labelled in the next frame.</summary>
        public static void ClickGui(string label) { s_GuiClick = label; }

        /// <summary>The OnGUI buttons drawn in the last frame.</summary>
        public static IList<string> GuiButtons { get { return s_GuiButtons.AsReadOnly(); } }

        /// <summary>What Unity sends when the app goes to the background (true) or comes back (false).</summary>
        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }

        /// <summary>Sends OnApplicationQuit, as Unity does before it closes.</summary>
        public static void SendApplicationQuit() { Broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); }

        /// <summary>The native side's UnitySendMessage: delivered by object name at the start of the next frame.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            s_NamedMessages.Add(new[] { objectName, methodName, message });
        }

        /// <summary>The live objects of the loaded scenes, in creation order.</summary>
        public static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed) yield return go;
        }

        // ---- internals: output ------------------------------------------------------------------

        internal static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            LogLines.Add(line);
            LogSink?.Invoke(line);
        }

        internal static void ReportException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Write("Exception: ", e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- internals: registry and lifecycle ----------------------------------------------------

        internal static void Register(GameObject go)
        {
            if (go.m_IsAsset) return;
            s_Objects.Add(go);
            s_Deferred?.Add(go);
        }

        static bool Live(GameObject go) { return !go.m_IsAsset && !go.m_Destroyed; }

        static bool Deferring(GameObject go) { return s_Deferred != null && s_Deferred.Contains(go.transform.root.gameObject); }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (Live(go) && !Deferring(go) && go.activeInHierarchy && c is MonoBehaviour mb) Awaken(mb);
            return c;
        }

        static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb && !go.m_IsAsset) s_Behaviours.Add(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake", null);
            }
            if (mb.enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                CallMessage(mb, "OnEnable", null);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            CallMessage(mb, "OnDisable", null);
        }

        /// <summary>Awake and OnEnable for every active object in the hierarchy, parents first.</summary>
        static void Activate(GameObject go)
        {
            if (!go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && go.activeInHierarchy) Awaken(mb);
            foreach (Transform child in go.transform.m_Children.ToArray()) Activate(child.m_GameObject);
        }

        /// <summary>OnDisable for every active object in the hierarchy, and their coroutines stop.</summary>
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb) { Disable(mb); StopCoroutines(mb); }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_ActiveSelf = value;
            if (!Live(go) || Deferring(go)) return;
            bool now = go.activeInHierarchy;
            if (!was && now) Activate(go);
            else if (was && !now) { go.m_ActiveSelf = true; Deactivate(go); go.m_ActiveSelf = false; }
        }

        internal static void ParentChanged(Transform t)
        {
            GameObject go = t.m_GameObject;
            if (!Live(go) || Deferring(go)) return;
            if (go.activeInHierarchy) Activate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.enabled) Awaken(mb);
            else Disable(mb);
        }

        // ---- internals: Instantiate -------------------------------------------------------------

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                if (original is ScriptableObject so)
                {
                    var copy = (Object)Activator.CreateInstance(so.GetType(), true);
                    CopyFields(so, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                    copy.name = so.name + "(Clone)";
                    return copy;
                }
                throw new ArgumentException("Cannot instantiate " + original.GetType().Name);
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> outer = s_Deferred;
            s_Deferred = new List<GameObject>();
            GameObject clone;
            try
            {
                clone = CloneObject(source, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
                clone.name = source.name + "(Clone)";
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally { s_Deferred = outer; }
            if (outer != null) outer.Add(clone);
            else if (Live(clone)) Activate(clone);
            return (Object)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            Transform st = source.transform, t = go.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed || c.GetType().IsDefined(typeof(NotClonedAttribute), true)) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cc = CloneObject(child.m_GameObject, map);
                cc.transform.m_Parent = t;
                t.m_Children.Add(cc.transform);
            }
            return go;
        }

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields, references inside the copy remapped.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type type = from.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            Type t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is string || value.GetType().IsValueType) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, instance, map);
            return instance;
        }

        // ---- internals: Destroy -----------------------------------------------------------------

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
            if (t > 0f) s_TimedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        internal static void DestroyImmediate(Object obj) { if (!(obj is null)) DestroyNow(obj); }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && Live(go)) Deactivate(go);
                DestroyHierarchy(go);
                Transform t = go.transform;
                if (!(t.m_Parent is null)) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) { Disable(mb); StopCoroutines(mb); if (mb.m_Awoken) CallMessage(mb, "OnDestroy", null); }
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyHierarchy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.m_Awoken) { StopCoroutines(mb); CallMessage(mb, "OnDestroy", null); }
                c.m_Destroyed = true;
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyHierarchy(child.m_GameObject);
            go.m_Destroyed = true;
        }

        // ---- internals: the frame ---------------------------------------------------------------

        static bool Running(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_OnEnableCalled && mb.enabled && mb.m_GameObject.activeInHierarchy;
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !Running(mb)) continue;
                mb.m_Started = true;
                CallMessage(mb, "Start", null);
            }
        }

        static void ForEachRunning(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && Running(mb)) CallMessage(mb, message, null);
        }

        static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Running(mb)) CallMessage(mb, message, arg);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.cancelled || inv.owner.m_Destroyed) { s_Invokes.Remove(inv); continue; }
                if (Time.time + 1e-5f < inv.due || !inv.owner.m_GameObject.activeInHierarchy) continue;
                if (inv.rate < 0f) s_Invokes.Remove(inv);
                else inv.due += inv.rate > 0f ? inv.rate : Time.deltaTime;
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Invoke(inv.owner, m, null);
            }
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Invocation inv in s_Invokes)
                if (inv.owner == owner && (method == null || inv.method == method)) inv.cancelled = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                MonoBehaviour owner = co.m_Owner;
                if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (co.Ready(endOfFrame)) co.Advance();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in s_Coroutines)
                if (ReferenceEquals(co.m_Owner, mb)) co.m_Done = true;
        }

        static void DeliverMessages()
        {
            foreach (string[] m in s_NamedMessages.ToArray())
            {
                s_NamedMessages.Remove(m);
                GameObject go = GameObject.Find(m[0]);
                if (go == null) Debug.LogError("UnitySendMessage: no object named " + m[0]);
                else go.SendMessage(m[1], m[2]);
            }
        }

        static void AdvanceAsyncLoads()
        {
            foreach (AsyncOperation op in s_AsyncLoads.ToArray())
            {
                // A scene takes about a second to load, then activates at the frame's end.
                op.m_Progress = Math.Min(0.9f, op.m_Progress + Time.unscaledDeltaTime * 0.9f);
                if (op.m_Progress >= 0.9f && s_PendingScene == null) s_PendingScene = op.m_Scene;
            }
        }

        static void EndOfFrame()
        {
            foreach (var pair in s_TimedDestroys.ToArray())
            {
                if (Time.time + 1e-5f < pair.Value) continue;
                s_TimedDestroys.Remove(pair);
                if (!s_DestroyQueue.Contains(pair.Key)) s_DestroyQueue.Add(pair.Key);
            }
            while (s_DestroyQueue.Count > 0)
            {
                Object obj = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            FinishPendingLoad();
            // Prefs are written to the file at the end of any frame in which they changed, while
            // Unity writes them only on quit or on PlayerPrefs.Save.
            if (PlayerPrefs.s_Dirty && PlayerPrefs.s_File != null) PlayerPrefs.Save();
        }

        static void FinishPendingLoad()
        {
            string scene = s_PendingScene;
            if (scene == null) return;
            s_PendingScene = null;
            if (!s_Scenes.TryGetValue(scene, out Action build))
            {
                Debug.LogError("Level '" + scene + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent is null && !go.m_DontDestroyOnLoad) DestroyNow(go);
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);

            var created = new List<GameObject>();
            s_Deferred = created;
            try { build(); }
            finally { s_Deferred = null; }
            Application.s_LoadedLevel = s_SceneNames.IndexOf(scene);
            foreach (GameObject go in created)
                if (!go.m_Destroyed && go.transform.m_Parent is null) Activate(go);
            Broadcast("OnLevelWasLoaded", Application.s_LoadedLevel);
            foreach (AsyncOperation op in s_AsyncLoads.ToArray())
                if (op.m_Scene == scene) { op.m_Progress = 1f; op.m_Done = true; s_AsyncLoads.Remove(op); }
        }

        // ---- internals: messages ----------------------------------------------------------------

        /// <summary>Finds an instance method by name on the type or its bases, public or not, preferring the given arity.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int arity)
        {
            string key = type.FullName + ":" + name + ":" + arity;
            if (s_MethodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod) continue;
                    int n = m.GetParameters().Length;
                    if (n > 1) continue;
                    if (n == arity) { best = m; break; }
                    if (best == null) best = m;
                }
                if (best != null && best.GetParameters().Length == arity) break;
            }
            s_MethodCache[key] = best;
            return best;
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args ?? new object[] { null }); }
            catch (Exception e) { ReportException(e); return null; }
        }

        static void CallMessage(MonoBehaviour mb, string message, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return;
            object result = Invoke(mb, m, new[] { arg });
            // An IEnumerator returned by any message, including Awake and Update, starts a
            // coroutine here. In Unity, Awake cannot act as a coroutine.
            if (result is IEnumerator routine && mb.m_GameObject.activeInHierarchy) mb.StartCoroutine(routine);
        }

        internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                    MethodInfo m = FindMethod(mb.GetType(), methodName, value == null ? 0 : 1);
                    if (m == null) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value)) continue;
                    received = true;
                    if (Invoke(mb, m, new[] { value }) is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    /// <summary>Marks a stand-in component that Instantiate leaves out of the copy (a running tween).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class NotClonedAttribute : Attribute { }
}
