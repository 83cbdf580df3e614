// Stand-in for the Unity engine: Debug, PlayerPrefs, Application, Screen, SystemInfo and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
        /// <summary>
        /// Both DrawLine overloads draw nothing in this stub, unlike Unity, which draws the line in
        /// the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
    }

    // Kept in PlayerPrefs.json under Application.persistentDataPath; written on every change.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string[]> data;   // key -> [kind i/f/s, value]
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string[]> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath)) : new Dictionary<string, string[]>();
                return data;
            }
        }
        static void Put(string key, string kind, string value) { Data[key] = new[] { kind, value }; Save(); }
        static string Get(string key, string kind) { return Data.TryGetValue(key, out var v) && v[0] == kind ? v[1] : null; }

        public static void SetInt(string key, int value) { Put(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Put(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Put(key, "s", value); }
        public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, "i"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key, float defaultValue = 0f) { var v = Get(key, "f"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "s") ?? defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string path;

        // The folder named by GAME_DATA_PATH (default: GameData under the current directory).
        public static string persistentDataPath
        {
            get
            {
                if (path == null)
                {
                    var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    path = Path.GetFullPath(string.IsNullOrEmpty(p) ? "GameData" : p);
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// The platform is fixed at LinuxPlayer in this stub, unlike Unity, which reports the
        /// platform the player really runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        // English unless GAME_LANGUAGE names another SystemLanguage.
        public static SystemLanguage systemLanguage
        {
            get { return Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English; }
        }
        /// <summary>
        /// Reachability has a setter here so a caller can take the network away; in Unity it is
        /// read-only and reflects the device.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// OpenURL and Quit only print a line in this stub, unlike Unity, which opens the address
        /// or closes the player.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
        public static void Quit() { Console.WriteLine("[Quit]"); }

        internal static void Reset()
        {
            path = null;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed portrait numbers with setters here; Unity reports the real
        /// screen size and gives these no setter.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        internal static void Reset() { width = 1080; height = 1920; sleepTimeout = SleepTimeout.SystemSetting; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        internal static string id;

        // A GUID kept in the data folder: stable for that folder.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    var f = Path.Combine(Application.persistentDataPath, "device_id");
                    if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
                    id = File.ReadAllText(f).Trim();
                }
                return id;
            }
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
