// Stand-in for the Unity player loop (Unity engine): host settings, frames, lifecycle messages, coroutines, destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class UnityHost
    {
        private static readonly string Temp = Path.Combine(Path.GetTempPath(), "UnityHost");
        public static string PersistentDataPath = Path.Combine(Temp, "persistent");
        public static string DataPath = Path.Combine(Temp, "data");
        public static string StreamingAssetsPath = Path.Combine(Temp, "StreamingAssets");
        public static string ResourcesPath = "Resources";
        public static string CdnUrl;
        public static string Version = "1.0";
        public static SystemLanguage Language = SystemLanguage.English;
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        public static int FrameCount;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
        private static bool _silent;
        private static readonly Dictionary<(Type, string), MethodInfo[]> Methods = new Dictionary<(Type, string), MethodInfo[]>();

        public static void Frame()
        {
            FrameCount++;
            Time.Advance();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && mb.enabledField && mb.gameObject.IsLive)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine && mb.gameObject.IsLive)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
            // Update is the only per-frame message sent here; Unity also sends FixedUpdate and
            // LateUpdate, which no behaviour receives in this loop.
            Tick("Update");
            RunCoroutines(false);
            RunCoroutines(true);
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
            keysDown.Clear();
        }

        public static void Run(float seconds)
        {
            var watch = Stopwatch.StartNew();
            while (!QuitRequested && watch.Elapsed.TotalSeconds < seconds)
            {
                Frame();
                Thread.Sleep(10);
            }
        }

        public static bool RunUntil(Func<bool> cond, float timeoutSeconds)
        {
            var watch = Stopwatch.StartNew();
            while (!cond())
            {
                if (watch.Elapsed.TotalSeconds > timeoutSeconds)
                {
                    return false;
                }
                Frame();
                Thread.Sleep(10);
            }
            return true;
        }

        public static void PressKey(KeyCode key)
        {
            keysPressed.Add(key);
        }

        public static void Reset()
        {
            // OnDestroy may create objects (singletons): a few rounds, then the rest go silently.
            for (int round = 0; objects.Count > 0; round++)
            {
                _silent = round > 3;
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.transform.parent == null)
                    {
                        DestroyNow(go);
                    }
                }
            }
            _silent = false;
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            keysPressed.Clear();
            keysDown.Clear();
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
            lock (Log)
            {
                Log.Clear();
            }
            OpenedUrls.Clear();
            QuitRequested = false;
            FrameCount = 0;
            Time.Reset();
        }

        public static GameObject LoadScene(string prefabFile)
        {
            GameObject go = Resources.ParsePrefab(prefabFile);
            SetAsset(go, false);
            return go;
        }

        private static void Tick(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && mb.enabledField && !mb.destroyed && mb.gameObject.IsLive)
                {
                    Call(mb, message);
                }
            }
        }

        // ---- lifecycle ----

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledField && !mb.onEnabled && !mb.destroyed && mb.gameObject.IsLive)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (mb.onEnabled)
            {
                mb.onEnabled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.awoken && !mb.destroyed && mb.gameObject.IsLive)
            {
                if (mb.enabledField)
                {
                    Wake(mb);
                }
                else
                {
                    Sleep(mb);
                }
            }
        }

        internal static void SetAsset(GameObject go, bool asset)
        {
            bool was = go.IsLive;
            go.asset = asset;
            LiveChanged(go, was);
        }

        // Called after activeSelf, the parent or the asset flag changed: OnEnable / OnDisable down the hierarchy.
        internal static void LiveChanged(GameObject go, bool was)
        {
            bool now = go.IsLive;
            if (now && !was)
            {
                Activate(go);
            }
            else if (was && !now)
            {
                Deactivate(go);
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && go.IsLive)
                {
                    Wake(mb);
                }
            }
            foreach (Transform t in go.transform)
            {
                if (t.gameObject.IsLive)
                {
                    Activate(t.gameObject);
                }
            }
        }

        // A coroutine stops when its object stops being active, as in Unity.
        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb);
                }
            }
            foreach (Transform t in go.transform)
            {
                Deactivate(t.gameObject);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject go)
            {
                if (go.IsLive)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                go.transform.Detach();
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    StopCoroutines(mb);
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    behaviours.Remove(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                o.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform t in go.transform)
            {
                DestroyTree(t.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
            }
            objects.Remove(go);
            go.destroyed = true;
        }

        // ---- messages ----

        // Calls a parameterless message; exceptions are logged as errors, as Unity does.
        private static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = MessageMethods(mb.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m == null || _silent ? null : Invoke(m, mb, null);
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool any = false;
            if (go.destroyed || !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                {
                    continue;
                }
                foreach (MethodInfo m in MessageMethods(c.GetType(), name))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    bool fits = ps.Length == 0 || (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value));
                    if (fits)
                    {
                        Invoke(m, c, ps.Length == 0 ? null : new[] { value });
                        any = true;
                        break;
                    }
                }
            }
            return any;
        }

        // Methods of that name with at most one parameter, one-parameter ones first, most derived class first.
        private static MethodInfo[] MessageMethods(Type type, string name)
        {
            if (!Methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.ContainsGenericParameters && m.GetParameters().Length <= 1));
                }
                found = list.OrderByDescending(m => m.GetParameters().Length).ToArray();
                Methods[(type, name)] = found;
            }
            return found;
        }

        private static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }

        // ---- coroutines ----

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, mb))
                {
                    c.done = true;
                }
            }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    c.done = true;
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = y;
                c.waitFrame = FrameCount;
                c.waitUntil = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
                return;
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && Ready(c, endOfFrame))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || c.waitFrame >= FrameCount)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= c.waitUntil;
            }
            if (w is Coroutine other)
            {
                return other.done;
            }
            return !(w is AsyncOperation op) || op.isDone;
        }
    }
}
