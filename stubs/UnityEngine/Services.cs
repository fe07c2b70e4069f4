// Stand-in for the game engine's services (UnityEngine): Debug to standard output, Time, Input fed
// by the host, Screen, Application, PlayerPrefs kept in memory and in a file, and JsonUtility for
// filling serialized fields from data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Host.Print(Convert.ToString(message, CultureInfo.InvariantCulture)); }
        public static void LogWarning(object message) { Host.Print("Warning: " + message); }
        public static void LogError(object message) { Host.Print("Error: " + message); }

        public static void LogException(Exception exception)
        {
            Host.Errors.Add(exception);
            Host.Print("Exception: " + exception);
        }

        /// <summary>
        /// In this stub, DrawRay has an empty body; Unity draws the ray as a line in the Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static readonly float fixedDeltaTime = 0.02f;
        public static int frameCount;
        internal static float levelLoadTime;

        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            frameCount = 0;
            levelLoadTime = 0;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Mouse and keys as the host set them; a press or release counts in the frame it happens.</summary>
    public static class Input
    {
        internal static Vector3 hostMouse;
        internal static bool hostButton;
        internal static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>();
        private static bool _held;
        private static bool _down;
        private static bool _up;
        private static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// This stub always reports no touches; Unity reports the touches currently on the screen.
        /// </summary>
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }

        internal static void Reset()
        {
            hostMouse = Vector3.zero;
            hostButton = false;
            hostKeys.Clear();
            _held = _down = _up = false;
            _keysDown.Clear();
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame()
        {
            mousePosition = hostMouse;
            _down = hostButton && !_held;
            _up = !hostButton && _held;
            _held = hostButton;
            _keysDown = new HashSet<KeyCode>(hostKeys);
            hostKeys.Clear();
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
        /// <summary>
        /// Only button 0 is tracked in this stub, so buttons 1 and 2 always read false; Unity also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && _held; }
        public static bool GetKeyDown(KeyCode key) { return _keysDown.Contains(key); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 in this stub, where Unity returns the size of
        /// the actual window.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static void Quit() { Runtime.Quit(); }
        /// <summary>
        /// OpenURL only logs the address in this stub; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[host] URL opened: " + url); }
    }

    /// <summary>Saved settings: kept in memory, written to the file by Save and on quit, read back at the first use.</summary>
    public static class PlayerPrefs
    {
        /// <summary>Where the host keeps the settings; null keeps them in memory only.</summary>
        public static string FilePath;
        private static Dictionary<string, object> _values;

        internal static void ResetToFile(string path)
        {
            FilePath = path;
            _values = null;
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (FilePath != null && File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        string value = Uri.UnescapeDataString(parts[2]);
                        _values[Uri.UnescapeDataString(parts[1])] = parts[0] == "int" ? (object)int.Parse(value, CultureInfo.InvariantCulture) : value;
                    }
                }
                return _values;
            }
        }

        public static IDictionary<string, object> All { get { return Values; } }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is string ? (string)value : string.Empty;
        }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            if (FilePath == null) return;
            File.WriteAllLines(FilePath, Values.Select(kv => (kv.Value is int ? "int" : "string") + "\t"
                + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }
    }

    /// <summary>Fills public and [SerializeField] fields from JSON, as the engine fills them from a scene.</summary>
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                Fill(objectToOverwrite, document.RootElement);
            }
        }

        private static void Fill(object target, JsonElement data)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    JsonElement value;
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && data.TryGetProperty(field.Name, out value))
                    {
                        field.SetValue(target, Read(field.FieldType, value));
                    }
                }
            }
        }

        /// <summary>
        /// This stub reads only strings, floats, enums, arrays and nested objects; Unity's
        /// JsonUtility also reads ints, bools and lists.
        /// </summary>
        private static object Read(Type type, JsonElement value)
        {
            if (type == typeof(string)) return value.GetString();
            if (type == typeof(float)) return value.GetSingle();
            if (type.IsEnum) return Enum.ToObject(type, value.GetInt32());
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in value.EnumerateArray()) array.SetValue(Read(type.GetElementType(), item), i++);
                return array;
            }
            object instance = Activator.CreateInstance(type);
            Fill(instance, value);
            return instance;
        }
    }
}
