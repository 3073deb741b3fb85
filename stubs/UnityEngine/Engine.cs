// Stand-in for the Unity engine's player loop, scene loading, coroutines and time. The host
// registers one builder per scene name (Engine.AddScene) and drives frames (Engine.Frame / Run).
// Awake and OnEnable run as a script goes live on an active object. A frame: Start of new
// scripts, FixedUpdate and a physics step per 0.02 s of scaled time, Update, coroutines,
// LateUpdate, then the touches move on, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        static readonly List<GameObject> world = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> buildOrder = new List<string>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<(string name, bool additive, AsyncOperation op)> loads = new List<(string, bool, AsyncOperation)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static float fixedAccumulator;
        internal static string buildingScene;
        public static readonly List<string> loadedScenes = new List<string>();
        public static int frameCount { get; private set; }
        public static string activeScene => loadedScenes.Count > 0 ? loadedScenes[0] : null;

        public static void AddScene(string name, Action builder)
        {
            if (!builders.ContainsKey(name)) buildOrder.Add(name);
            builders[name] = builder;
        }

        /// <summary>Empties the world and resets time, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in world.ToArray()) Unregister(go);
            world.Clear(); toStart.Clear(); coroutines.Clear(); toDestroy.Clear(); loads.Clear(); loadedScenes.Clear();
            Time.Reset(); fixedAccumulator = 0; Input.Reset(); Physics.Reset();
        }

        /// <summary>The live objects, for lookups that don't add or remove any while they iterate.</summary>
        internal static IEnumerable<GameObject> Live() => world;

        internal static void Register(GameObject go)
        {
            go.live = true;
            go.scene = buildingScene ?? activeScene;
            world.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            go.live = false;
            world.Remove(go);
            foreach (Component c in go.components) if (c is MonoBehaviour mb) { toStart.Remove(mb); StopCoroutines(mb); }
        }

        /// <summary>Takes a built object and its children out of the world: it becomes a prefab.</summary>
        public static Transform ToPrefab(GameObject go)
        {
            if (go.transform.parentTransform != null) go.transform.SetParent(null);
            ForTree(go, Unregister);
            return go.transform;
        }

        static void ForTree(GameObject go, Action<GameObject> act)
        {
            act(go);
            foreach (Transform c in go.transform.children.ToArray()) ForTree(c.gameObject, act);
        }

        internal static void Reparented(GameObject go, bool wasActive)
        {
            Transform p = go.transform.parentTransform;
            if (!(p is null) && !p.gameObject.live && go.live) { ForTree(go, Unregister); return; }
            if (go.live && wasActive != go.activeInHierarchy) ActivationChanged(go, !wasActive);
        }

        internal static void MakeLive(GameObject root)
        {
            ForTree(root, go => { go.live = true; go.scene = buildingScene ?? activeScene; world.Add(go); });
            ForTree(root, go => { foreach (Component c in go.components.ToArray()) ComponentAdded(c); });
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            toStart.Add(mb);
            if (!mb.gameObject.activeInHierarchy) return;
            Awake(mb);
            if (mb.enabled) Safe(mb, "OnEnable");
        }

        /// <summary>Awake runs once, when the script first sits on an active object.</summary>
        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Safe(mb, "Awake");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            ForTree(go, g =>
            {
                if (!g.activeSelf) return;
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (nowActive) Awake(mb);
                        if (!mb.enabled) continue;
                        if (!nowActive) StopCoroutines(mb);
                        Safe(mb, nowActive ? "OnEnable" : "OnDisable");
                    }
            });
        }

        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (c.Name == name && c.GetParameters().Length == argCount) { m = c; break; }
                messages[key] = m;
            }
            return m;
        }

        /// <summary>Calls a message; an exception aborts only that call and is printed, as in Unity.</summary>
        internal static void Safe(MonoBehaviour mb, string message, params object[] args)
        {
            try
            {
                object r = mb.Call(message, args);
                // Any message that returns an IEnumerator is started as a coroutine here,
                // including Update and Awake. Unity does this only for messages that may be
                // coroutines, such as Start, and ignores the enumerator otherwise.
                if (r is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        public static void LogException(Exception e)
        {
            Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message + " (" + (e.StackTrace ?? "").Split('\n')[0].Trim() + ")");
        }

        static void RunStarts()
        {
            for (int i = 0; i < toStart.Count; i++)
            {
                MonoBehaviour mb = toStart[i];
                if (mb.destroyed || !mb.gameObject.live) { toStart.RemoveAt(i--); continue; }
                if (!mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                toStart.RemoveAt(i--);
                mb.started = true;
                Safe(mb, "Start");
            }
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in world.ToArray())
            {
                if (!go.live || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed && go.activeInHierarchy && mb.Has(message))
                        Safe(mb, message);
            }
        }

        public static void Frame()
        {
            frameCount++;
            RunStarts();
            // Every frame advances exactly one Step of scaled time, so at timeScale 1 each frame
            // runs exactly one FixedUpdate. In Unity the frame time follows the real clock and
            // varies from frame to frame.
            float dt = Step * Time.timeScale;
            fixedAccumulator += dt;
            while (fixedAccumulator >= Step - 1e-6f)
            {
                fixedAccumulator -= Step;
                Time.fixedTime += Step;
                Time.deltaTime = Step;
                Time.time = Time.fixedTime;
                Broadcast("FixedUpdate");
                Physics.Simulate(Step);
                RunStarts();
            }
            Time.clock += dt;
            Time.time = Time.clock;
            Time.deltaTime = dt;
            Broadcast("Update");
            RunStarts();
            RunCoroutines();
            Broadcast("LateUpdate");
            Input.EndFrame();
            EndOfFrame();
        }

        /// <summary>Runs frames for that many seconds of frame time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames; i++) Frame();
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < toDestroy.Count; i++)
                if (toDestroy[i].at <= Time.time) { DestroyNow(toDestroy[i].obj); toDestroy.RemoveAt(i--); }
            while (loads.Count > 0)
            {
                var (name, additive, op) = loads[0];
                loads.RemoveAt(0);
                if (!additive)
                {
                    foreach (GameObject go in world.ToArray()) if (go.transform.parentTransform is null) DestroyNow(go);
                    loadedScenes.Clear();
                    toDestroy.Clear();
                }
                loadedScenes.Add(name);
                buildingScene = name;
                try { builders[name](); }
                finally { buildingScene = null; }
                op.isDone = true;
            }
        }

        // ---- destroy ----
        internal static void Destroy(Object o, float t)
        {
            if (o is null) return;
            toDestroy.Add((o, Time.time + t));
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform c in go.transform.children.ToArray()) DestroyNow(c.gameObject);
                bool wasActive = go.activeInHierarchy && go.live;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (wasActive && mb.enabled) Safe(mb, "OnDisable");
                        // OnDestroy goes only to scripts whose Start has run, so a script that
                        // woke but was never started gets none. Unity sends OnDestroy to every
                        // script whose object had been active.
                        if (mb.started) Safe(mb, "OnDestroy");
                    }
                if (go.live) Unregister(go);
                if (!(go.transform.parentTransform is null)) go.transform.parentTransform.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (c.gameObject.activeInHierarchy && mb.enabled) Safe(mb, "OnDisable");
                    toStart.Remove(mb);
                    StopCoroutines(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        // ---- scenes ----
        public static bool isLoading => loads.Count > 0;
        public static int SceneIndex(string name) => buildOrder.IndexOf(name);
        public static string SceneName(int index) => buildOrder[index];

        internal static AsyncOperation Load(string name, bool additive)
        {
            // An unknown scene name throws here, at the call. Unity logs an error instead and
            // loads nothing.
            if (!builders.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' couldn't be loaded: the host has no builder for it yet");
            var op = new AsyncOperation();
            loads.Add((name, additive, op));
            return op;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            co.startFrame = frameCount;
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines) if (c.owner == (object)mb) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waiting = y;
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                co.startFrame = frameCount;
                return;
            }
            co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                MonoBehaviour mb = co.owner;
                if (mb.destroyed || !mb.gameObject.live) { co.done = true; continue; }
                object w = co.waiting;
                bool ready = w is WaitForSeconds ? Time.time >= co.resumeAt - 1e-5f
                    : w is AsyncOperation op ? op.isDone
                    : w is Coroutine other ? other.done
                    : co.startFrame < frameCount;
                if (ready) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal int startFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = Engine.Step;
        public static float fixedDeltaTime => Engine.Step;
        public static float fixedTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        internal static float clock;
        internal static void Reset() { time = 0; fixedTime = 0; clock = 0; timeScale = 1; deltaTime = Engine.Step; }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.Load(name, false); }
        public static void LoadLevel(int index) { Engine.Load(Engine.SceneName(index), false); }
        public static void LoadLevelAdditive(string name) { Engine.Load(name, true); }
        public static bool isLoadingLevel => Engine.isLoading;
        public static int loadedLevel => Engine.SceneIndex(Engine.activeScene);
        /// <summary>
        /// This only prints the address to standard output, whereas Unity hands it to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public static class Debug
    {
        /// <summary>Where log lines go; the host may silence them.</summary>
        public static System.IO.TextWriter output = Console.Out;
        /// <summary>
        /// This only writes a prefixed line to output, or nothing when output is null. Unity's log
        /// also carries a stack trace and reaches the console and log file.
        /// </summary>
        public static void Log(object message) { output?.WriteLine("log: " + message); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static void LoadScene(string name) { Engine.Load(name, false); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) => Engine.Load(name, mode == LoadSceneMode.Additive);
    }
}
