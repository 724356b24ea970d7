// Stand-in for Unity's engine (UnityEngine): time, screen, input, log, saved prefs, resources and JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// Fixed at one sixtieth of a second in this stub, whereas Unity measures each real frame,
        /// so deltaTime here advances by a fixed step per frame.
        /// </summary>
        public static float unscaledDeltaTime => 1 / 60f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>Scaled time since the start, for invokes and coroutines.</summary>
        internal static float time;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        /// <summary>
        /// The fullscreen argument is ignored and only the stored size changes, whereas Unity also
        /// applies the mode to the display.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input
    {
        internal static Touch[] s_Touches = new Touch[0];
        internal static Vector2 s_Mouse;

        public static int touchCount => s_Touches.Length;
        public static Touch[] touches => s_Touches;
        /// <summary>Follows the first touch, as Unity simulates the mouse from touches.</summary>
        public static Vector3 mousePosition => s_Mouse;
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// These are fixed values here, whereas Unity reports whether it runs in the Editor and
        /// which platform the player is actually on.
        /// </summary>
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always NotReachable here, whereas Unity reports the device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    /// <summary>In memory; Save writes them to StandInPlayer.prefsPath, read back on first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Prefs;

        static Dictionary<string, object> prefs
        {
            get
            {
                if (s_Prefs != null) return s_Prefs;
                s_Prefs = new Dictionary<string, object>();
                if (StandInPlayer.prefsPath == null || !File.Exists(StandInPlayer.prefsPath)) return s_Prefs;
                foreach (var p in JsonDocument.Parse(File.ReadAllText(StandInPlayer.prefsPath)).RootElement.EnumerateObject())
                {
                    s_Prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                }
                return s_Prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static bool HasKey(string key) => prefs.ContainsKey(key);

        public static void Save()
        {
            if (StandInPlayer.prefsPath != null) File.WriteAllText(StandInPlayer.prefsPath, JsonSerializer.Serialize(prefs));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Only its name is kept: nothing is heard.</summary>
    public class AudioClip : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>A registered asset, else Resources/PATH.json, .txt or .wav beside the binaries; null when missing.</summary>
        public static Object Load(string path)
        {
            if (StandInPlayer.s_Assets.TryGetValue(path, out var asset)) return asset;
            if (s_Loaded.TryGetValue(path, out asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (var ext in new[] { ".json", ".txt" })
            {
                if (File.Exists(file + ext)) asset = new TextAsset(File.ReadAllText(file + ext));
            }
            if (File.Exists(file + ".wav")) asset = new AudioClip();
            if (asset == null) return null;
            asset.name = Path.GetFileName(path);
            return s_Loaded[path] = asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    /// <summary>Unity's JSON of public fields, handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, s_Options);
    }
}
