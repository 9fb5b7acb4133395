// Stand-in for the Unity engine: the player loop that the console host and the tests drive.
// It keeps the live objects, calls the MonoBehaviour messages, runs frames, Invoke and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandInEngine
    {
        /// <summary>
        /// Each Step moves the game clock forward by exactly this amount, however long the frame
        /// really took, unlike Unity, where frame time follows real time.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly HashSet<Object> destroyQueue = new HashSet<Object>();
        static readonly List<Timer> timers = new List<Timer>();
        static int batch;
        internal static readonly CoroutineRunner Coroutines = new CoroutineRunner();

        /// <summary>Set by Application.Quit; the host ends its run when it sees it.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Called for every log line (level, text); the host prints them.</summary>
        public static Action<LogType, string> LogHandler = (type, text) => Console.WriteLine("[" + type + "] " + text);

        class Timer { public MonoBehaviour owner; public string method; public float due; public float repeat; public Action action; }

        /// <summary>Ends the run as quitting does (every object destroyed), then forgets every object,
        /// timer, scene and setting: a new run of the player.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); pendingAwake.Clear(); awoken.Clear(); enabledNow.Clear(); pendingStart.Clear(); destroyQueue.Clear(); timers.Clear();
            batch = 0; QuitRequested = false;
            Coroutines.Clear();
            Time.ResetClock();
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.Reload();
        }

        internal static void Register(GameObject go)
        {
            go.sceneHandle = SceneManagement.SceneManager.activeHandle;
            if (Resources.buildingAsset > 0) go.isAsset = true;
            objects.Add(go);
        }
        public static IEnumerable<GameObject> LiveObjects() { return objects.Where(o => !o.destroyed && !o.isAsset).ToList(); }

        internal static void BeginBatch() { batch++; }
        internal static void EndBatch()
        {
            if (--batch > 0) return;
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Added(Component c)
        {
            if (batch > 0 || !c.gameObject.activeInHierarchy) { pendingAwake.Add(c); return; }
            Wake(c);
        }

        static void Wake(Component c)
        {
            if (!awoken.Add(c) || !(c is MonoBehaviour mb)) return;
            CallMessage(mb, "Awake", null);
            if (mb.destroyed) return;
            pendingStart.Add(mb);
            if (mb.enabled && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        // The behaviours whose OnEnable has run and whose OnDisable has not.
        static readonly HashSet<MonoBehaviour> enabledNow = new HashSet<MonoBehaviour>();
        static void Enable(MonoBehaviour mb) { if (enabledNow.Add(mb)) CallMessage(mb, "OnEnable", null); }
        static void Disable(MonoBehaviour mb) { if (enabledNow.Remove(mb)) CallMessage(mb, "OnDisable", null); }

        internal static void Activate(GameObject root)
        {
            foreach (var t in root.transform.SelfAndDescendants().ToList())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (var c in t.gameObject.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (!awoken.Contains(c)) { if (batch == 0) { pendingAwake.Remove(c); Wake(c); } }
                    else if (c is MonoBehaviour mb && mb.enabled) Enable(mb);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || c.destroyed) continue;
                Coroutines.StopAll(mb);
                Disable(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            // A behaviour that has not yet woken runs Awake as soon as it is enabled, even while
            // its object is inactive, unlike Unity, which waits until the object is active.
            if (!awoken.Contains(b)) { if (enabled) { pendingAwake.Remove(b); Wake(b); } return; }
            if (!(b is MonoBehaviour mb)) return;
            if (enabled) Enable(mb); else Disable(mb);
        }

        internal static void QueueDestroy(Object obj) { destroyQueue.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) Deactivate(go);
                foreach (var c in go.components.ToList()) Dispose(c);
                go.destroyed = true;
                go.transform.SetParentRaw(null);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform destroys its whole GameObject here, unlike Unity, which
                // refuses to destroy a Transform and logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb) Disable(mb);
                Dispose(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Dispose(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                timers.RemoveAll(t => t.owner == mb);
                if (awoken.Contains(mb)) CallMessage(mb, "OnDestroy", null);
            }
            awoken.Remove(c);
            enabledNow.Remove(c as MonoBehaviour);
            pendingStart.Remove(c as MonoBehaviour);
            c.destroyed = true;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        public static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methodCache[(type, name)] = m;
        }

        /// <summary>Calls a message method by name, as Unity does (private too); true when it exists.</summary>
        public static bool CallMessage(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                object result = m.Invoke(m.IsStatic ? null : target, args);
                if (result is IEnumerator routine) Coroutines.Start(target, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        // ---- Invoke and delays ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Time.time + delay, repeat = repeat });
        }
        internal static void Delay(float seconds, Action action) { timers.Add(new Timer { due = Time.time + seconds, action = action }); }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == owner && (method == null || t.method == method));
        }

        static void RunTimers()
        {
            foreach (var t in timers.ToList())
            {
                if (!timers.Contains(t) || t.due > Time.time) continue;
                if (t.repeat > 0f) t.due += t.repeat; else timers.Remove(t);
                if (t.action != null) t.action();
                else if (t.owner && (t.owner.isActiveAndEnabled || t.repeat <= 0f)) CallMessage(t.owner, t.method, null);
            }
        }

        // ---- frames ----
        /// <summary>Runs one frame: fixed steps, Start, Update, coroutines, Invoke, LateUpdate, end of frame.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            // ForEachBehaviour skips behaviours still waiting for Start, and Start only runs after
            // these fixed steps. So a behaviour created between frames gets no FixedUpdate in its
            // first frame, unlike Unity, which calls Start before the first FixedUpdate.
            while (Time.fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                Time.fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                ForEachBehaviour("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Physics2D.Step(Time.fixedDeltaTime);
                Coroutines.Resume(CoroutineRunner.Phase.Fixed);
            }
            RunStarts();
            ForEachBehaviour("Update");
            Coroutines.Resume(CoroutineRunner.Phase.Update);
            RunTimers();
            ForEachBehaviour("LateUpdate");
            Coroutines.Resume(CoroutineRunner.Phase.EndOfFrame);
            Input.EndFrame();
            FlushDestroyed();
            SceneManagement.SceneManager.RunPending();
            RunStarts();
        }

        /// <summary>Runs frames for the given seconds of game time at the fixed frame step.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        internal static void FlushDestroyed()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var list = pendingStart.ToList();
                pendingStart.Clear();
                foreach (var mb in list)
                {
                    if (mb.destroyed) continue;
                    if (!mb.isActiveAndEnabled) { deferredStart.Add(mb); continue; }
                    CallMessage(mb, "Start", null);
                }
            }
            deferredStart.RemoveAll(mb => mb.destroyed);
            foreach (var mb in deferredStart.Where(m => m.isActiveAndEnabled).ToList()) { deferredStart.Remove(mb); pendingStart.Add(mb); }
        }
        static readonly List<MonoBehaviour> deferredStart = new List<MonoBehaviour>();

        static void ForEachBehaviour(string message)
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || go.isAsset || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.enabled || !awoken.Contains(mb)) continue;
                    if (pendingStart.Contains(mb) || deferredStart.Contains(mb)) continue;
                    if (FindMethod(mb.GetType(), message) != null) CallMessage(mb, message, null);
                }
            }
        }

        /// <summary>Sends a message (OnApplicationPause, OnApplicationQuit) to every live behaviour.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (var go in LiveObjects())
                foreach (var c in go.components.ToList())
                    if (c is MonoBehaviour mb && !mb.destroyed && awoken.Contains(mb)) CallMessage(mb, message, arg);
        }

        internal static void DestroySceneObjects(int keepHandle)
        {
            foreach (var go in objects.ToList())
                if (!go.destroyed && !go.isAsset && go.transform.parent == null && !go.keptOnLoad && go.sceneHandle != keepHandle)
                    DestroyNow(go);
        }
    }
}
