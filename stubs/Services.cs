// Stand-in for the Unity engine's services (time, input, screen, application, PlayerPrefs, scene
// loading) and for the UnityScript runtime helpers (Boo.Lang.Runtime, UnityScript.Lang) that the
// converted scripts call. Input and screen size come from the host's commands (Host.cs).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch itsClock = Stopwatch.StartNew();

        public static float deltaTime => Host.frameTime;
        /// <summary>
        /// Time moves by a fixed step each frame, so time and deltaTime follow the frame count
        /// rather than measured time, as they do in Unity.
        /// </summary>
        public static float time => Host.frame * Host.frameTime;
        public static float realtimeSinceStartup => (float)itsClock.Elapsed.TotalSeconds;
    }

    public enum KeyCode
    {
        None,
        R
    }

    public static class Input
    {
        public static bool GetButtonDown(string buttonName) => Host.buttons.Contains(buttonName);
        public static bool GetKey(KeyCode key) => Host.key == key;
        /// <summary>
        /// Only button 0 is ever reported as held; Unity reports the other buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Host.mouseHeld;

        /// <summary>
        /// Only pending button presses are cleared here, and the held key and mouse state remain;
        /// Unity resets all input.
        /// </summary>
        public static void ResetInputAxes()
        {
            Host.buttons.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 600;
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static bool isEditor => false;

        public static void Quit()
        {
            Host.quitting = true;
        }
    }

    // Kept in a JSON file (Host.prefsPath) with one section for each kind of value; read at first
    // use, written by Save.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> itsEntries;

        private static Dictionary<string, object> entries => itsEntries ??= Load();

        internal static void Forget()
        {
            itsEntries = null;
        }

        private static Dictionary<string, object> Load()
        {
            var theEntries = new Dictionary<string, object>();
            if (!File.Exists(Host.prefsPath)) return theEntries;
            foreach (JsonProperty theKind in JsonDocument.Parse(File.ReadAllText(Host.prefsPath)).RootElement.EnumerateObject())
            {
                foreach (JsonProperty theEntry in theKind.Value.EnumerateObject())
                {
                    theEntries[theEntry.Name] = theKind.Name == "int" ? theEntry.Value.GetInt32()
                        : theKind.Name == "float" ? theEntry.Value.GetSingle() : (object)theEntry.Value.GetString();
                }
            }
            return theEntries;
        }

        private static string KindOf(object theValue) => theValue is int ? "int" : theValue is float ? "float" : "string";

        public static void Save()
        {
            var theSections = new[] { "int", "float", "string" }.ToDictionary(k => k,
                k => entries.Where(e => KindOf(e.Value) == k).ToDictionary(e => e.Key, e => e.Value));
            File.WriteAllText(Host.prefsPath, JsonSerializer.Serialize(theSections,
                new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        private static T Get<T>(string key, T defaultValue) => entries.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => entries[key] = value;
        public static void SetFloat(string key, float value) => entries[key] = value;
        public static void SetString(string key, string value) => entries[key] = value;
        public static bool HasKey(string key) => entries.ContainsKey(key);
        public static void DeleteKey(string key) => entries.Remove(key);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.sceneToLoad = sceneBuildIndex;
        }
    }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) => lhs + rhs;
        public static string op_Addition(string lhs, object rhs) => lhs + rhs;

        public static object Coerce(object value, Type toType)
        {
            return value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
        }
    }
}

namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(string value) => value.Length;
        public static int get_length(Array value) => value.Length;
    }
}
