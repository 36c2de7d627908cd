// Stand-in for the Unity engine (written for this project, not Unity's code): Application,
// PlayerPrefs, JsonUtility, Debug, Cursor and Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert, between Error and Warning, so the numeric values here
    /// differ from Unity's.
    /// </summary>
    public enum LogType { Error, Warning, Log, Exception }

    public static class Application
    {
        public static string companyName = "DefaultCompany";
        public static string productName = "Game";

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>As Unity on Linux: $XDG_CONFIG_HOME (else ~/.config)/unity3d/company/product.</summary>
        public static string persistentDataPath
        {
            get
            {
                string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                if (string.IsNullOrEmpty(config)) config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
                string path = Path.Combine(config, "unity3d", companyName, productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Unity closes the player here; this stub only sets a flag that stops Engine.Run at the
        /// next frame.
        /// </summary>
        public static void Quit() => Engine.quitRequested = true;

        internal static void Log(string message, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Warning ? "Warning: " + message : type == LogType.Error ? "Error: " + message : message);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message?.ToString() ?? "Null", "", LogType.Log);
        public static void LogWarning(object message) => Application.Log(message?.ToString(), "", LogType.Warning);
        public static void LogError(object message) => Application.Log(message?.ToString(), "", LogType.Error);
        public static void LogException(Exception e)
        {
            string at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim() ?? "";
            Application.Log(e.GetType().Name + ": " + e.Message + " " + at, e.StackTrace, LogType.Exception);
        }
    }

    /// <summary>
    /// Kept in memory only and for ints only, unlike Unity, which stores prefs on disk between
    /// runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    /// <summary>Hands on to System.Text.Json over public fields, as Unity's serializer reads them.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Only public fields are included, unlike Unity, which also writes private fields marked
        /// SerializeField.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => { foreach (var p in info.Properties.Where(p => !(p.AttributeProvider is System.Reflection.FieldInfo)).ToList()) info.Properties.Remove(p); } }
            },
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, Windowed }

    public static class Screen
    {
        public static FullScreenMode fullScreenMode = FullScreenMode.FullScreenWindow;
        public static int width = 1920;
        public static int height = 1080;
    }
}
