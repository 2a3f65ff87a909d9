// Stand-in for the Unity engine (UnityEngine): Application's paths (settable by the host), Time on a fixed
// step, Debug to the console, PlayerPrefs kept in a file, Input (only what the host presses), Random, Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, Switch = 32 }

    public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

    public static class Application
    {
        private static string data = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        private static string streaming;
        private static string persistent = Path.Combine(Path.GetTempPath(), "unity-player");

        public static string dataPath { get { return data; } set { data = value; } }
        public static string streamingAssetsPath { get { return streaming ?? Path.Combine(data, "StreamingAssets"); } set { streaming = value; } }

        public static string persistentDataPath
        {
            get { return persistent; }
            set { persistent = value; PlayerPrefs.Reload(); }
        }

        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isFocused { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string version { get { return "1.0"; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return ""; } }
        public static string unityVersion { get { return "2019.4"; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

        public static void Quit() { Host.QuitRequested = true; }
        public static void Quit(int exitCode) { Quit(); }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Time
    {
        private static double now;
        private static double levelStart;
        private static float scale = 1f;

        internal static double timeAsDouble { get { return now; } }
        internal static double realtimeSinceStartupAsDouble { get { return now; } }

        public static float time { get { return (float)now; } }
        public static float unscaledTime { get { return (float)now; } }
        public static float deltaTime { get { return Host.FrameTime * scale; } }
        public static float unscaledDeltaTime { get { return Host.FrameTime; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = Host.FrameTime;
        public static float timeScale { get { return scale; } set { scale = value; } }
        public static float realtimeSinceStartup { get { return (float)now; } }
        public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
        public static int frameCount { get; private set; }

        internal static void Advance() { now += Host.FrameTime * scale; frameCount++; }
        internal static void SceneLoaded() { levelStart = now; }
        internal static void Restart() { now = 0; levelStart = 0; frameCount = 0; scale = 1f; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    /// <summary>Kept as JSON in PlayerPrefs.json under persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Store Prefs
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                return store;
            }
        }

        internal static void Reload() { store = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Prefs.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static bool HasKey(string key)
        {
            return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key);
        }

        public static void SetInt(string key, int value) { Remove(key); Prefs.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Prefs.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Prefs.strings[key] = value; Save(); }
        public static void DeleteKey(string key) { Remove(key); Save(); }
        public static void DeleteAll() { store = new Store(); Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
        }

        private static void Remove(string key)
        {
            Prefs.ints.Remove(key);
            Prefs.floats.Remove(key);
            Prefs.strings.Remove(key);
        }
    }

    /// <summary>Reports only the keys that the host pressed (Host.Press) for the current frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressedNext = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        internal static void NextFrame()
        {
            pressed.Clear();
            pressed.UnionWith(pressedNext);
            pressedNext.Clear();
        }

        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static bool anyKeyDown { get { return pressed.Count > 0; } }
        public static bool anyKey { get { return pressed.Count > 0; } }
        public static int touchCount { get { return 0; } }

        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyDown(string name) { return Enum.TryParse(name, true, out KeyCode k) && pressed.Contains(k); }
        public static bool GetKey(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKey(string name) { return GetKeyDown(name); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetMouseButtonDown(int button) { return pressed.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return pressed.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButton(string buttonName) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }
        public static float value { get { return (float)random.NextDouble(); } }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive); }
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive); }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; }
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.Windowed;
        public static float dpi { get { return 96f; } }
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; } }
        public static Resolution[] resolutions { get { return new[] { currentResolution }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate) { SetResolution(width, height, fullscreen); }
    }
}
