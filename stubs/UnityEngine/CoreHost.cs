// Stand-in for the Unity engine's player loop and runtime services (messages, coroutines, Time, Debug, Application,
// Screen, PlayerPrefs, JsonUtility): plain working replacement, called members only. The loop is stepped by the
// host (the start program or a test) one fixed frame at a time, never by the wall clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: the scene, the frame loop and the run's settings.</summary>
    public static class EngineHost
    {
        public class HostSettings
        {
            public string PersistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
            public string GameFolder = AppContext.BaseDirectory;
            public bool InternetReachable = true;
        }
        public static HostSettings Settings = new HostSettings();
        /// <summary>Every error logged, so a run or a test can see what went wrong.</summary>
        public static List<string> Errors = new List<string>();
        public static List<string> LogLines = new List<string>();
        public static Action<string> OnLog;

        internal static List<GameObject> sRoots = new List<GameObject>();
        static List<KeyValuePair<Object, float>> sPendingDestroy = new List<KeyValuePair<Object, float>>();
        static Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();

        /// <summary>Clears the scene and the engine's state, for a new run in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in sRoots.ToArray()) DestroyNow(go);
            sRoots.Clear();
            sPendingDestroy.Clear();
            Coroutines.sAll.Clear();
            Errors.Clear();
            LogLines.Clear();
            Time.Reset();
            PlayerPrefs.sData = null;
            Screen.Reset();
            Resources.sCache.Clear();
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in sRoots.ToArray()) root.transform.Walk(t => list.Add(t.gameObject));
            return list;
        }

        internal static object Send(Component c, string method, params object[] args)
        {
            string key = c.GetType().FullName + "." + method + args.Length;
            MethodInfo m;
            if (!sMethods.TryGetValue(key, out m))
            {
                for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                }
                sMethods[key] = m;
            }
            if (m == null) return null;
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Awaken(Component c)
        {
            if (!c.mAwoken)
            {
                c.mAwoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && !c.mEnabledCalled && !c.mDestroyed && c.gameObject.activeInHierarchy)
            {
                c.mEnabledCalled = true;
                Send(c, "OnEnable");
            }
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to the objects under go whose active state changed.</summary>
        internal static void RefreshActive(GameObject go)
        {
            go.transform.Walk(t =>
            {
                GameObject g = t.gameObject;
                bool now = g.activeInHierarchy;
                foreach (Component c in g.mComponents.ToArray())
                {
                    if (now)
                    {
                        Awaken(c);
                    }
                    else
                    {
                        Disable(c);
                        if (c is MonoBehaviour) Coroutines.Stop((MonoBehaviour)c, x => true);
                    }
                }
            });
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!ReferenceEquals(obj, null)) sPendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.mDestroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                go.transform.Walk(t =>
                {
                    foreach (Component c in t.gameObject.mComponents.ToArray()) Disable(c);
                });
                go.transform.Walk(t =>
                {
                    foreach (Component c in t.gameObject.mComponents.ToArray()) DestroyComponent(c);
                });
                go.transform.Walk(t => t.gameObject.mDestroyed = true);
                if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
                sRoots.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform does nothing here and logs nothing. Unity refuses the
                // call too, but it logs an error saying that destroying the transform component is
                // not permitted.
                if (comp is Transform) return;
                DestroyComponent(comp);
                comp.gameObject.mComponents.Remove(comp);
                return;
            }
            obj.mDestroyed = true;
        }

        static void Disable(Component c)
        {
            if (c.mEnabledCalled)
            {
                c.mEnabledCalled = false;
                Send(c, "OnDisable");
            }
        }

        static void DestroyComponent(Component c)
        {
            Disable(c);
            if (c is MonoBehaviour) Coroutines.Stop((MonoBehaviour)c, x => true);
            if (c.mAwoken) Send(c, "OnDestroy");
            c.mDestroyed = true;
        }

        static List<Behaviour> Live()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject root in sRoots.ToArray())
            {
                root.transform.Walk(t =>
                {
                    if (t.gameObject.activeInHierarchy)
                    {
                        foreach (Component c in t.gameObject.mComponents)
                        {
                            Behaviour b = c as Behaviour;
                            if (b != null && b.enabled && !b.mDestroyed) list.Add(b);
                        }
                    }
                });
            }
            return list;
        }

        static void Each(List<Behaviour> list, string message)
        {
            foreach (Behaviour b in list)
            {
                if (b.isActiveAndEnabled && !b.mDestroyed && b.mStarted) Send(b, message);
            }
        }

        static void StartPending()
        {
            foreach (Behaviour b in Live())
            {
                if (!b.mStarted && b.isActiveAndEnabled && !b.mDestroyed)
                {
                    b.mStarted = true;
                    Send(b, "Start");
                }
            }
        }

        /// <summary>One frame of the player loop, with the fixed step.</summary>
        public static void Frame()
        {
            Time.Advance();
            StartPending();
            // FixedUpdate runs exactly once per frame here, right after the frame's single fixed
            // step. Unity instead runs it zero, one or several times per rendered frame, depending
            // on how much time has built up.
            Each(Live(), "FixedUpdate");
            Physics2D.Step(Live());
            StartPending();
            Each(Live(), "Update");
            Coroutines.Resume(false);
            Each(Live(), "LateUpdate");
            Coroutines.Resume(true);
            foreach (KeyValuePair<Object, float> d in sPendingDestroy.Where(p => p.Value <= Time.time + 1e-4f).ToArray())
            {
                sPendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedDeltaTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Sends OnApplicationPause to every live behaviour, as the device does when the app goes away or returns.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (Behaviour b in Live()) Send(b, "OnApplicationPause", paused);
        }

        /// <summary>Time passes while the app is away: no frame runs, only the real time moves.</summary>
        public static void Away(float seconds)
        {
            Time.Pass(seconds);
        }

        public static void ApplicationQuit()
        {
            foreach (Behaviour b in Live()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    /// <summary>Clones a hierarchy the way the engine instantiates a prefab: serialized fields copied, inner references remapped.</summary>
    internal static class Cloner
    {
        internal static Object CloneObject(Object original, Transform parent)
        {
            Component comp = original as Component;
            GameObject src = comp != null ? comp.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Copy(src, map);
            clone.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            }
            clone.transform.SetParent(parent, false);
            EngineHost.RefreshActive(clone);
            return comp != null ? map[comp] : clone;
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, true);
            go.mActiveSelf = src.mActiveSelf;
            map[src] = go;
            if (src.transform is RectTransform) go.transform.ToRect();
            map[src.transform] = go.transform;
            foreach (Component c in src.mComponents.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.mGameObject = go;
                go.mComponents.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.mChildren)
            {
                GameObject cc = Copy(child.gameObject, map);
                cc.transform.mParent = go.transform;
                go.transform.mChildren.Add(cc.transform);
            }
            go.mIsAsset = false;
            return go;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) yield return f;
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                // UnityEvent fields are left at the fresh instance's defaults here, so a clone
                // loses its listeners. Unity's Instantiate copies the persistent listeners that
                // are set up in the inspector.
                if (f.FieldType.Namespace == "UnityEngine.Events") continue;
                object v = Value(f.GetValue(from), f.FieldType, map);
                if (v != Skip) f.SetValue(to, v);
            }
        }

        static readonly object Skip = new object();
        static object Value(object v, Type type, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            if (type.IsValueType || v is string) return v;
            if (type.IsArray)
            {
                Array a = (Array)v;
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Value(a.GetValue(i), type.GetElementType(), map), i);
                return n;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) l.Add(Value(e, type.GetGenericArguments()[0], map));
                return l;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object n = Activator.CreateInstance(type);
                CopyFields(v, n, map);
                return n;
            }
            return Skip;
        }

        internal static Object CloneAsset(Object original)
        {
            Object n = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, n, new Dictionary<Object, Object>());
            n.name = original.name + "(Clone)";
            return n;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal string mName;
        internal IEnumerator mRoutine;
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal float mWaitUntil;
        internal int mYieldFrame;
        internal bool mDone;
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; protected set; }
        public float progress { get; protected set; }
        protected AsyncOperation() { }
        internal AsyncOperation(bool done)
        {
            isDone = done;
        }
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> sAll = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine { mOwner = owner, mName = name, mRoutine = routine };
            c.mStack.Push(routine);
            sAll.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in sAll.Where(x => x.mOwner == (object)owner && which(x)).ToArray())
            {
                c.mDone = true;
                sAll.Remove(c);
            }
        }

        static bool Waiting(Coroutine c, bool endOfFrame)
        {
            object w = c.mWait;
            if (w is WaitForEndOfFrame) return !endOfFrame;
            if (endOfFrame) return true;
            if (w is WaitForSeconds) return Time.time + 1e-4f < c.mWaitUntil;
            Coroutine inner = w as Coroutine;
            if (inner != null) return !inner.mDone;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return !op.isDone;
            CustomYieldInstruction cy = w as CustomYieldInstruction;
            if (cy != null) return cy.keepWaiting;
            return false;
        }

        internal static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in sAll.ToArray())
            {
                if (c.mDone || (c.mYieldFrame == Time.frameCount && !(c.mWait is WaitForEndOfFrame)) || Waiting(c, endOfFrame)) continue;
                Step(c);
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.mDone)
            {
                if (c.mOwner == null || !c.mOwner.gameObject.activeInHierarchy)
                {
                    Finish(c);
                    return;
                }
                IEnumerator top = c.mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (!more)
                {
                    c.mStack.Pop();
                    if (c.mStack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object w = top.Current;
                IEnumerator nested = w as IEnumerator;
                if (nested != null && !(w is CustomYieldInstruction))
                {
                    c.mStack.Push(nested);
                    continue;
                }
                c.mWait = w;
                c.mYieldFrame = Time.frameCount;
                if (w is WaitForSeconds) c.mWaitUntil = Time.time + ((WaitForSeconds)w).mSeconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.mDone = true;
            sAll.Remove(c);
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// deltaTime is always the fixed step here, 0.02 seconds by default. In Unity, deltaTime
        /// outside FixedUpdate is the measured time of the last frame, so it varies from frame to
        /// frame.
        /// </summary>
        public static float deltaTime { get { return fixedDeltaTime; } }
        /// <summary>
        /// This is also always the fixed step, and it does not count time spent in EngineHost.Away.
        /// Unity's unscaledDeltaTime is the real time the last frame took.
        /// </summary>
        public static float unscaledDeltaTime { get { return fixedDeltaTime; } }
        static double sRealtime;
        /// <summary>The host's time since the process started: each frame moves it, and so does the time the app is
        /// away (EngineHost.Away). A new run does not reset it.</summary>
        public static float realtimeSinceStartup { get { return (float)sRealtime; } }
        internal static void Advance()
        {
            frameCount++;
            time += deltaTime;
            sRealtime += deltaTime;
        }
        internal static void Pass(float seconds) { sRealtime += seconds; }
        internal static void Reset()
        {
            frameCount = 0;
            time = 0;
        }
    }


    public static class Debug
    {
        /// <summary>
        /// This is always true here. Unity gives true only in the editor and in development builds,
        /// and false in a release player.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        static void Write(string line, bool error)
        {
            EngineHost.LogLines.Add(line);
            if (error) EngineHost.Errors.Add(line);
            if (EngineHost.OnLog != null) EngineHost.OnLog(line);
        }
        public static void Log(object message) { Write(message + "", false); }
        /// <summary>
        /// The context object is ignored here. In Unity it selects and highlights the object in the
        /// editor when the log entry is clicked.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("Warning: " + message, false); }
        public static void LogError(object message) { Write("Error: " + message, true); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Write("Exception: " + e, true); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// This is always true here, so code that branches on the editor always takes the editor
        /// path. Unity gives false in any built player.
        /// </summary>
        public static bool isEditor { get { return true; } }
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.Settings.PersistentDataPath);
                return EngineHost.Settings.PersistentDataPath;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(EngineHost.Settings.GameFolder, "StreamingAssets"); } }
        public static NetworkReachability internetReachability
        {
            get { return EngineHost.Settings.InternetReachable ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        static Rect? sSafeArea;
        /// <summary>
        /// These are fixed 1334 by 750 values that the host may assign, and Reset puts them back.
        /// Unity's width and height are read-only and report the actual window or device size.
        /// </summary>
        public static int width = 1334;
        public static int height = 750;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        /// <summary>The whole screen unless the host sets a notch-shaped area.</summary>
        public static Rect safeArea
        {
            get { return sSafeArea ?? new Rect(0, 0, width, height); }
            // Unity's safeArea is read-only. Here the host can set it to mimic a notch, and it
            // stays set until Screen.Reset.
            set { sSafeArea = value; }
        }
        internal static void Reset()
        {
            sSafeArea = null;
            width = 1334;
            height = 750;
        }
    }

    /// <summary>Kept in a JSON file in the persistent data folder, so progress survives a restart.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> sData;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Data
        {
            get
            {
                if (sData == null)
                {
                    sData = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : null;
                    sData = sData ?? new Dictionary<string, object>();
                }
                return sData;
            }
        }
        static void Set(string key, object value)
        {
            Data[key] = value;
            // Every Set and DeleteKey writes the whole file at once. Unity keeps changes in memory
            // until PlayerPrefs.Save is called or the application quits normally.
            Save();
        }
        public static void Save() { if (sData != null) File.WriteAllText(FilePath, JsonConvert.SerializeObject(sData)); }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key)
        {
            Data.Remove(key);
            Save();
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            object v;
            return Data.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Data.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
    }

    /// <summary>Hands on to Newtonsoft.Json; like the engine's, it writes public and [SerializeField] fields.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Members come from the same field filter the cloner uses, and Newtonsoft then
                // writes them. Unity's JsonUtility skips dictionaries and does not accept a
                // top-level array or primitive, but Newtonsoft handles both, so the output can
                // differ.
                return Cloner.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }
            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                Newtonsoft.Json.Serialization.JsonProperty p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static JsonSerializerSettings sSettings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, sSettings); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, sSettings); }
    }
}
