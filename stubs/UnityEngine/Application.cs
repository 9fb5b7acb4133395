// Stand-in for the Unity engine: Application, Screen, SystemInfo, Debug, Input and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        static string dataPath = Environment.GetEnvironmentVariable("GAME_DATA");

        /// <summary>The folder of the run's saves: GAME_DATA, else "data" beside the program; the host or a test may set it.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(dataPath)) dataPath = Path.Combine(AppContext.BaseDirectory, "data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// Fixed value; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>Online unless GAME_OFFLINE=1 (or the host's/a test's setting) says offline.</summary>
        public static bool offline = Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1";
        public static NetworkReachability internetReachability
        {
            // Follows only the offline flag; Unity checks the device's network.
            get { return offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
        }
        /// <summary>
        /// Fixed value; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseSimplified; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        [Obsolete] public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

        public static void Quit()
        {
            // Does not exit as Unity's player does: the first call logs, broadcasts
            // OnApplicationQuit and sets the quit flag; later calls stop here.
            if (StandInEngine.QuitRequested) return;
            Debug.Log("Application.Quit");
            StandInEngine.Broadcast("OnApplicationQuit");
            StandInEngine.QuitRequested = true;
        }
        /// <summary>
        /// Only logs; Unity opens the address in a browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 720;
        public static int height { get; private set; } = 1280;
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }


    public static class SystemInfo
    {
        /// <summary>
        /// Fixed values; Unity reports the real device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "standin-device"; } }
        public static string deviceModel { get { return "StandIn"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static int processorFrequency { get { return 2000; } }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go only to the host's handler and are dropped when none is set; Unity writes
        /// them to its log.
        /// </summary>
        static void Write(LogType type, object message) { StandInEngine.LogHandler?.Invoke(type, message?.ToString() ?? "Null"); }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, Mouse0 = 323, Mouse1 = 324 }

    /// <summary>Keys and mouse set by the host for one frame (down/up) or held.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); mousePosition = Vector3.zero; }
        internal static void EndFrame() { down.Clear(); up.Clear(); }

        /// <summary>Presses a key (or mouse button) from the next frame on.</summary>
        public static void Press(KeyCode key) { if (held.Add(key)) down.Add(key); }
        /// <summary>Releases a key (or mouse button) in the next frame.</summary>
        public static void Release(KeyCode key) { if (held.Remove(key)) up.Add(key); }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        /// <summary>
        /// Only the one-type form; Unity also takes two or three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
