// Stand-in for the Unity engine: scenes, built by the builders the host registers under their names.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, while Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        readonly int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name { get { return SceneManager.NameOf(handle); } }
        public bool IsValid() { return handle != 0; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        internal static readonly List<string> names = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<int, string> loaded = new Dictionary<int, string>();
        static readonly List<Action> pending = new List<Action>();
        internal static int activeHandle;
        static int nextHandle;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>Registers the builder of a scene.</summary>
        public static void RegisterBuilder(string name, Action build)
        {
            if (!names.Contains(name)) names.Add(name);
            builders[name] = build;
        }

        internal static void Reset()
        {
            loaded.Clear(); pending.Clear(); activeHandle = 0; nextHandle = 0;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }
        internal static string NameOf(int handle) { return loaded.TryGetValue(handle, out var n) ? n : (handle == -1 ? "DontDestroyOnLoad" : ""); }

        public static Scene GetActiveScene() { return new Scene(activeHandle); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return;
            pending.Add(() => Build(sceneName, mode));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return null;
            // Loading takes a few frames; it stops at 0.9 until allowSceneActivation is set.
            var op = new AsyncOperation();
            float start = Time.unscaledTime;
            bool done = false;
            // Progress depends only on unscaled time since the call: it reaches the 0.9 cap half a
            // second later (0.25 s gives 0.45). Unity's progress follows the actual loading work.
            // The check runs once per RunPending, so activation happens in the first frame where
            // both conditions hold.
            op.progressOf = () => done ? 1f : Mathf.Min(0.9f, (Time.unscaledTime - start) / 0.5f * 0.9f);
            op.doneWhen = () => done;
            Action check = null;
            check = () =>
            {
                if (op.progress >= 0.9f && op.allowSceneActivation) { done = true; Build(sceneName, mode); op.Complete(); }
                else StandInEngine_Later(check);
            };
            StandInEngine_Later(check);
            return op;
        }
        static void StandInEngine_Later(Action a) { later.Add(a); }
        static readonly List<Action> later = new List<Action>();

        static bool Known(string name)
        {
            if (builders.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
            return false;
        }

        internal static void RunPending()
        {
            var list = pending.ToList(); pending.Clear();
            var waits = later.ToList(); later.Clear();
            foreach (var a in list) a();
            foreach (var a in waits) a();
        }

        static void Build(string name, LoadSceneMode mode)
        {
            Scene old = GetActiveScene();
            if (mode == LoadSceneMode.Single)
            {
                StandInEngine.DestroySceneObjects(-2);
                loaded.Clear();
                if (old.IsValid()) sceneUnloaded?.Invoke(old);
            }
            int handle = ++nextHandle;
            loaded[handle] = name;
            activeHandle = handle;
            StandInEngine.BeginBatch();
            builders[name]();
            StandInEngine.EndBatch();
            activeSceneChanged?.Invoke(old, new Scene(handle));
            sceneLoaded?.Invoke(new Scene(handle), mode);
        }
    }
}
