// Stand-in for the Unity engine (Time, PlayerPrefs, Input, Screen, Application, Debug, Resources, SceneManager): services the host feeds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, unscaled, realtime, fixedT;
        internal static float dt, udt;
        internal static bool inFixed;
        static float scale = 1f;

        public static float time => (float)(inFixed ? fixedT : t);
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledTime => (float)unscaled;
        public static float unscaledDeltaTime => udt;
        public static float fixedTime => (float)fixedT;
        public static float realtimeSinceStartup => (float)realtime;
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            t = unscaled = realtime = fixedT = 0; dt = udt = 0; inFixed = false;
            scale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }

        internal static void BeginFrame(float delta)
        {
            frameCount++;
            udt = delta; dt = delta * scale;
            t += dt; unscaled += delta; realtime += delta;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity writes prefs to storage that outlives the process, but here they live only in this
        /// dictionary, and Save does nothing.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => prefs.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value ?? "";
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteKey(string key) => prefs.Remove(key);
        public static void DeleteAll() => prefs.Clear();
        public static void Save() { }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool held, prevHeld;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
        internal static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read as not pressed, unlike Unity,
        /// which reports every mouse button.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !prevHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && prevHeld;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !prevKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && prevKeys.Contains(key);
        public static bool anyKey => keys.Count > 0 || held;
        public static bool anyKeyDown => keys.Any(k => !prevKeys.Contains(k)) || GetMouseButtonDown(0);

        internal static void EndFrame() { prevHeld = held; prevKeys = new HashSet<KeyCode>(keys); }
        internal static void Reset()
        {
            mouse = Vector3.zero; held = prevHeld = false;
            keys.Clear(); prevKeys.Clear(); touchList = new Touch[0];
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1334 by 750, whereas Unity reports the real display or window size.
        /// </summary>
        public static int width => 1334;
        public static int height => 750;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }

    public static class Application
    {
        static string dataPath;
        public static RuntimePlatform platform => EngineHost.Platform;
        public static SystemLanguage systemLanguage => EngineHost.Language;
        /// <summary>
        /// isEditor is always false here, even when platform returns an editor value, whereas Unity
        /// reports true inside the editor.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity's fixed per-application folder, this path is a new temp directory
                // for each process, created the first time it is read.
                if (dataPath == null) dataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-stand-in-" + Environment.ProcessId)).FullName;
                return dataPath;
            }
        }
        /// <summary>
        /// Unlike Unity, OpenURL opens nothing and Quit does not end the program: the host only
        /// records the URL or the request.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);
        public static void Quit() => EngineHost.QuitCalled = true;
        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) => EngineHost.LoadScene(name);
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => EngineHost.Write(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => EngineHost.Write("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => EngineHost.Write("Error: " + Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => EngineHost.Write(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + Text(message)); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost.LoadResource(path);
        public static Object Load(string path, Type type) => As(Load(path), type);
        public static T Load<T>(string path) where T : Object => (T)As(Load(path), typeof(T));
        // A prefab loaded as a component type gives that component of its root, as Unity does.
        static Object As(Object o, Type type)
        {
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = EngineHost.LoadedScenes.LastOrDefault() ?? "" };
    }
}
