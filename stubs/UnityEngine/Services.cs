// Stand-in for the Unity engine's static services: Time, Input, PlayerPrefs, Application, Screen, Debug and friends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get { return Engine.FrameStep * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
        public static float time { get { return (float)Engine.time; } }
        public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
        public static Vector3 mousePosition { get { return Engine.mouse; } }
    }

    public enum KeyCode { Escape = 27, Space = 32, J = 106, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    // A plain text file, one entry a line: kind (i, f, s), key, value; tab separated, with \\, \t, \n, \r escaped.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        /// <summary>
        /// Load is not part of Unity's PlayerPrefs: here the values live in a text file named by
        /// this call, and Save writes nothing until Load has set one, while Unity keeps them in
        /// platform storage with no path.
        /// </summary>
        public static void Load(string file)
        {
            values.Clear();
            path = file;
            if (!File.Exists(file)) return;
            foreach (var line in File.ReadAllLines(file))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) values[key] = i;
                else if (p[0] == "f" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) values[key] = f;
                else if (p[0] == "s") values[key] = v;
            }
        }

        internal static void Clear() { values.Clear(); path = null; }

        public static void Save()
        {
            if (path == null) return;
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllLines(path, values.Select(kv =>
                (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value ?? ""; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }

    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class Application
    {
        /// <summary>
        /// Always English here, while Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }
        public static void Quit() { Engine.RequestQuit(); }
        /// <summary>
        /// Only writes the address to the console; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
        public static void LoadLevel(int index) { Engine.LoadLevel(index); }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.LoadLevelAdditiveAsync(levelName); }
    }

    public enum SystemLanguage { English = 10 }

    // Progress rises 1/30 a frame; on the thirtieth frame (half a second) the level is built and the operation is done.
    public class AsyncOperation : YieldInstruction
    {
        internal Action build;
        internal int frames;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here and 1280 by 720 until changed; in Unity, width and height are read-only
        /// and give the real window size.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed string here, the same on every run, while Unity gives an identifier of the
        /// device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "5f3c2a9e8d7b4c1a9e0f6b2d4c8a1e37"; } }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return s == null ? "" : Uri.EscapeDataString(s).Replace("%20", "+"); }
    }

    public static class Debug
    {
        public static readonly List<string> Errors = new List<string>();   // every LogError since the last Engine.Reset

        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Errors.Add(Convert.ToString(message)); Console.Error.WriteLine("Error: " + message); }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName) { return Engine.LayerOf(layerName); }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }
}
