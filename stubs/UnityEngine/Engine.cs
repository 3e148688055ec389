/*
 * Stand-in for the Unity player loop, which the console start (host/) drives: scenes and their
 * builders, Awake/OnEnable/Start/OnDisable/OnDestroy, coroutines (null, WaitForSeconds,
 * AsyncOperation, nested), Invoke by name, Destroy at the end of the frame, animator events, Time,
 * Debug, and callbacks that the SDK stand-ins answer on a later frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> _roots = new List<GameObject>();
        static readonly List<GameObject> _kept = new List<GameObject>();
        static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour target, string method, float at)> _invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Behaviour> _toStart = new List<Behaviour>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly List<(int frame, Action action)> _posted = new List<(int, Action)>();
        internal static readonly HashSet<Animator> _animators = new HashSet<Animator>();
        static bool _building;
        static AsyncOperation _loading;

        /// <summary>Errors and exceptions the game logged, as Unity's console would show them.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested;
        public static string SceneName { get; private set; } = "";

        public static void Reset()
        {
            _roots.Clear(); _kept.Clear(); _coroutines.Clear(); _invokes.Clear(); _toStart.Clear();
            _toDestroy.Clear(); _posted.Clear(); _animators.Clear(); Errors.Clear();
            _building = false; _loading = null; QuitRequested = false; SceneName = "";
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Input.Reset();
        }

        public static void RegisterScene(string name, Action builder) { _builders[name] = builder; }

        /// <summary>Replaces the current scene with the one the builder makes, then wakes it.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject root in new List<GameObject>(_roots))
            {
                if (root.activeInHierarchy) Deactivate(root);
                MarkDestroyed(root);
            }
            _roots.Clear();
            SceneName = name;
            _building = true;
            try { _builders[name](); }
            finally { _building = false; }
            foreach (GameObject root in new List<GameObject>(_roots)) Activate(root);
        }

        /// <summary>Takes an object out of every scene: a prefab, which only Instantiate copies.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            RemoveRoot(go);
            go._prefab = true;
            return go;
        }

        internal static void AddRoot(GameObject go) { if (!_roots.Contains(go)) _roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { _roots.Remove(go); _kept.Remove(go); }
        internal static void KeepAcrossLoads(GameObject go)
        {
            _roots.Remove(go);
            if (!_kept.Contains(go)) _kept.Add(go);
        }

        internal static bool IsLive(GameObject root) { return !_building && !root._prefab && (_roots.Contains(root) || _kept.Contains(root)); }

        /// <summary>Every object of the loaded scenes, depth first.</summary>
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in new List<GameObject>(_kept).Concat(_roots))
            {
                foreach (GameObject go in Walk(root)) yield return go;
            }
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in new List<Transform>(go.transform._children))
            {
                foreach (GameObject g in Walk(child.gameObject)) yield return g;
            }
        }

        static List<T> Concat<T>(this List<T> a, List<T> b) { var l = new List<T>(a); l.AddRange(b); return l; }

        #region lifecycle
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (GameObject g in Walk(go))
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in new List<Component>(g._components))
                {
                    if (!(c is Behaviour b) || c._destroyed || !g.activeInHierarchy) continue;
                    if (!b._awoken)
                    {
                        b._awoken = true;
                        Send(b, "Awake");
                    }
                    if (b.enabled && !b._live && g.activeInHierarchy) Enable(b);
                }
            }
        }

        static void Enable(Behaviour b)
        {
            b._live = true;
            if (b is Animator a) a.Enter();
            Send(b, "OnEnable");
            if (!b._started && !_toStart.Contains(b)) _toStart.Add(b);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Walk(go))
            {
                foreach (Component c in new List<Component>(g._components))
                {
                    if (c is Behaviour b && b._live && !g.activeInHierarchy)
                    {
                        b._live = false;
                        if (b is Animator a) a.Leave();
                        if (b is MonoBehaviour m) StopCoroutines(m);
                        Send(b, "OnDisable");
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                if (!b._awoken) { b._awoken = true; Send(b, "Awake"); }
                if (!b._live) Enable(b);
            }
            else if (!b.enabled && b._live)
            {
                b._live = false;
                if (b is Animator a) a.Leave();
                Send(b, "OnDisable");
            }
        }

        /// <summary>Calls a message method (any access level) on one behaviour, as Unity does.</summary>
        public static void Send(Component target, string method, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return;
            Run(() => m.Invoke(target, m.GetParameters().Length == 0 ? null : args));
        }

        /// <summary>Sends a message to every live behaviour, such as OnApplicationPause.</summary>
        public static void SendToAll(string method, params object[] args)
        {
            foreach (GameObject go in AllObjects())
            {
                foreach (Component c in new List<Component>(go._components))
                {
                    if (c is MonoBehaviour b && b._live) Send(b, method, args);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string method, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == method && (m.GetParameters().Length == argCount || argCount == 0 && m.GetParameters().Length == 0)) return m;
                }
            }
            return null;
        }

        internal static void Run(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !_toDestroy.Contains(obj)) _toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            // Destroying a component takes its whole game object with it, unlike Unity, which
            // removes only that component.
            GameObject go = obj as GameObject ?? (obj as Component).gameObject;
            if (go.activeInHierarchy) Deactivate(go);
            Transform t = go.transform;
            if (t._parent != null) t._parent._children.Remove(t);
            RemoveRoot(go);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Walk(go))
            {
                g._destroyed = true;
                foreach (Component c in g._components)
                {
                    if (c is Behaviour b && b._awoken && !c._destroyed) Send(b, "OnDestroy");
                    c._destroyed = true;
                    if (c is Animator a) _animators.Remove(a);
                }
            }
        }
        #endregion

        #region coroutines and invokes
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (co.owner == owner) co.done = true;
            }
        }

        static void Advance(Coroutine co)
        {
            bool more = false;
            Run(() => more = co.routine.MoveNext());
            if (!more || co.owner._destroyed)
            {
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            co.frame = Time.frameCount;
            co.until = y is WaitForSeconds w ? Time.time + w.seconds : 0;
            co.wait = y;
            if (y is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.until - 1e-4f;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other == null || other.done;
                default: return Time.frameCount > co.frame;
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float time)
        {
            _invokes.Add((target, method, Time.time + time));
        }
        #endregion

        /// <summary>Queues an answer for a later frame, as an SDK's callback arrives.</summary>
        public static void Post(Action action) { _posted.Add((Time.frameCount, action)); }

        /// <summary>Calls Start on the behaviours enabled since the last frame, as Unity does before
        /// their first update (and before the player's input reaches them).</summary>
        public static void RunStarts()
        {
            foreach (Behaviour b in new List<Behaviour>(_toStart))
            {
                if (b._destroyed) { _toStart.Remove(b); continue; }
                if (!b._live || b._started) continue;
                b._started = true;
                _toStart.Remove(b);
                Send(b, "Start");
            }
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            // Step sends no Update, LateUpdate or FixedUpdate, which Unity's frame calls on each
            // live behaviour.
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            RunStarts();

            foreach (var inv in new List<(MonoBehaviour target, string method, float at)>(_invokes))
            {
                if (inv.at > Time.time + 1e-4f) continue;
                _invokes.Remove(inv);
                if (!inv.target._destroyed) Send(inv.target, inv.method);
            }

            foreach (Coroutine co in new List<Coroutine>(_coroutines))
            {
                if (!co.done && co.frame < Time.frameCount && Ready(co)) Advance(co);
            }
            _coroutines.RemoveAll(c => c.done);

            foreach (Animator a in new List<Animator>(_animators)) a.Tick(deltaTime);

            foreach (var p in new List<(int frame, Action action)>(_posted))
            {
                if (p.frame >= Time.frameCount) continue;
                _posted.Remove(p);
                Run(p.action);
            }

            foreach (Object o in new List<Object>(_toDestroy)) DestroyNow(o);
            _toDestroy.Clear();

            if (_loading != null && _loading.allowSceneActivation)
            {
                AsyncOperation op = _loading;
                _loading = null;
                LoadScene(op.sceneName);
                op.progress = 1f;
            }
            Input.EndFrame();
        }

        internal static AsyncOperation BeginLoad(string name)
        {
            // Progress is 0.9 at once, whereas Unity's climbs from 0 toward 0.9 while the scene
            // loads.
            _loading = new AsyncOperation { sceneName = name, progress = 0.9f };
            return _loading;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int frame;
        internal float until;
        internal object wait;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public virtual bool isDone { get { return progress >= 1f; } }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>Set by the start to print the game's log lines.</summary>
        public static bool Verbose;

        /// <summary>
        /// Log and LogWarning print to standard error only when Verbose is set, while Unity logs
        /// every message.
        /// </summary>
        public static void Log(object message) { if (Verbose) Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Log(message); }

        public static void LogError(object message)
        {
            // LogError, and LogException through it, is also added to Engine.Errors, a list Unity
            // does not keep.
            Engine.Errors.Add(message.ToString());
            Console.Error.WriteLine("error: " + message);
        }

        public static void LogException(Exception e) { LogError(e.ToString()); }
    }
}
