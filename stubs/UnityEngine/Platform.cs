// Stand-in for Unity's engine (UnityEngine): screen, device info, input, PlayerPrefs and Resources.
// The host sets the input for the next frame (Input.PressKey, Input.AddTouch, ...); those setters
// are the stand-in's own, not Unity's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>A phone held upright.</summary>
        public static int width { get { return 1080; } }
        /// <summary>
        /// Both sizes are fixed in this stub, whereas Unity reports the current screen's size,
        /// which changes when the device rotates.
        /// </summary>
        public static int height { get { return 1920; } }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Built from the machine name here, so every run on one machine gives the same value;
        /// Unity derives it from the device itself.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.ToLowerInvariant() + "-stand-in"; } }
        public static string deviceModel { get { return "Stand-in Android device"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return "Android OS (stand-in on " + Environment.OSVersion.VersionString + ")"; } }
        /// <summary>The memory this machine makes available, in MB.</summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Mouse0 = 323,
        Joystick1Button0 = 350,
        Joystick1Button1 = 351,
        Joystick1Button2 = 352,
        Joystick1Button3 = 353,
        Joystick1Button4 = 354,
        Joystick1Button5 = 355,
        Joystick1Button6 = 356,
        Joystick1Button7 = 357,
        Joystick1Button8 = 358,
        Joystick1Button9 = 359,
        Joystick1Button10 = 360,
        Joystick1Button11 = 361,
        Joystick1Button12 = 362,
        Joystick1Button13 = 363,
        Joystick1Button14 = 364,
        Joystick1Button15 = 365,
        Joystick1Button16 = 366,
        Joystick1Button17 = 367,
        Joystick1Button18 = 368,
        Joystick1Button19 = 369,
        Joystick2Button0 = 370,
        Joystick2Button1 = 371,
        Joystick2Button2 = 372,
        Joystick2Button3 = 373,
        Joystick2Button4 = 374,
        Joystick2Button5 = 375,
        Joystick2Button6 = 376,
        Joystick2Button7 = 377,
        Joystick2Button8 = 378,
        Joystick2Button9 = 379,
        Joystick2Button10 = 380,
        Joystick2Button11 = 381,
        Joystick2Button12 = 382,
        Joystick2Button13 = 383,
        Joystick2Button14 = 384,
        Joystick2Button15 = 385,
        Joystick2Button16 = 386,
        Joystick2Button17 = 387,
        Joystick2Button18 = 388,
        Joystick2Button19 = 389,
        Joystick3Button0 = 390,
        Joystick3Button1 = 391,
        Joystick3Button2 = 392,
        Joystick3Button3 = 393,
        Joystick3Button4 = 394,
        Joystick3Button5 = 395,
        Joystick3Button6 = 396,
        Joystick3Button7 = 397,
        Joystick3Button8 = 398,
        Joystick3Button9 = 399,
        Joystick3Button10 = 400,
        Joystick3Button11 = 401,
        Joystick3Button12 = 402,
        Joystick3Button13 = 403,
        Joystick3Button14 = 404,
        Joystick3Button15 = 405,
        Joystick3Button16 = 406,
        Joystick3Button17 = 407,
        Joystick3Button18 = 408,
        Joystick3Button19 = 409,
        Joystick4Button0 = 410,
        Joystick4Button1 = 411,
        Joystick4Button2 = 412,
        Joystick4Button3 = 413,
        Joystick4Button4 = 414,
        Joystick4Button5 = 415,
        Joystick4Button6 = 416,
        Joystick4Button7 = 417,
        Joystick4Button8 = 418,
        Joystick4Button9 = 419,
        Joystick4Button10 = 420,
        Joystick4Button11 = 421,
        Joystick4Button12 = 422,
        Joystick4Button13 = 423,
        Joystick4Button14 = 424,
        Joystick4Button15 = 425,
        Joystick4Button16 = 426,
        Joystick4Button17 = 427,
        Joystick4Button18 = 428,
        Joystick4Button19 = 429,    }

    /// <summary>The host has no gyroscope to switch on.</summary>
    public sealed class Gyroscope
    {
        /// <summary>
        /// Always false and has no setter in this stub, whereas in Unity Gyroscope.enabled can be
        /// set to switch the sensor on.
        /// </summary>
        public bool enabled { get { return false; } }
        public Vector3 gravity { get { return Vector3.zero; } }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held_ = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down_ = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up_ = new HashSet<KeyCode>();
        private static readonly List<KeyCode> pressQueue_ = new List<KeyCode>();
        private static readonly List<KeyCode> releaseQueue_ = new List<KeyCode>();
        private static readonly List<Touch> touches_ = new List<Touch>();
        private static readonly List<Touch> touchQueue_ = new List<Touch>();
        private static readonly Dictionary<string, float> axes_ = new Dictionary<string, float>();

        /// <summary>Set by the host; the left button is KeyCode.Mouse0, pressed like a key.</summary>
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Always zero in this stub, whereas Unity reports the device's accelerometer.
        /// </summary>
        public static Vector3 acceleration { get { return Vector3.zero; } }
        public static Gyroscope gyro { get; } = new Gyroscope();

        public static int touchCount { get { return touches_.Count; } }
        public static Touch GetTouch(int index) { return touches_[index]; }

        public static bool anyKeyDown { get { return down_.Count > 0; } }

        public static bool GetKey(KeyCode key) { return held_.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down_.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up_.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set gives 0 in this stub, unlike Unity, which throws an
            // ArgumentException for an axis not defined in its input settings.
            return axes_.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>Stand-in: the axis keeps this value from the next read until set again.</summary>
        public static void SetAxis(string axisName, float value) { axes_[axisName] = value; }

        private static string[] joystickNames_ = new string[0];

        public static string[] GetJoystickNames() { return joystickNames_; }

        /// <summary>Stand-in: the controllers the host has plugged in.</summary>
        public static void SetJoystickNames(params string[] names) { joystickNames_ = names; }

        /// <summary>Stand-in: the key goes down in the next frame and stays held until released.</summary>
        public static void PressKey(KeyCode key) { pressQueue_.Add(key); }

        /// <summary>Stand-in: the key comes up in the next frame.</summary>
        public static void ReleaseKey(KeyCode key) { releaseQueue_.Add(key); }

        /// <summary>Stand-in: a touch seen in the next frame only.</summary>
        public static void AddTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            touchQueue_.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
        }

        internal static void BeginFrame()
        {
            down_.Clear();
            up_.Clear();
            foreach (KeyCode key in pressQueue_)
            {
                if (held_.Add(key)) down_.Add(key);
            }
            foreach (KeyCode key in releaseQueue_)
            {
                if (held_.Remove(key)) up_.Add(key);
            }
            pressQueue_.Clear();
            releaseQueue_.Clear();
            touches_.Clear();
            touches_.AddRange(touchQueue_);
            touchQueue_.Clear();
        }

        internal static void Reset()
        {
            held_.Clear();
            pressQueue_.Clear();
            releaseQueue_.Clear();
            touchQueue_.Clear();
            axes_.Clear();
            joystickNames_ = new string[0];
            BeginFrame();
        }
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
        }

        private static Store store_;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Store Data
        {
            get
            {
                if (store_ == null)
                {
                    store_ = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store_;
            }
        }

        internal static void Reload() { store_ = null; }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }

        public static void DeleteAll()
        {
            store_ = new Store();
            Save();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Data)); }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    /// <summary>Loads from Resources/ beside the program: any file whose name without extension
    /// matches. TextAsset gets the text; a ScriptableObject gets its public fields from JSON.</summary>
    public static class Resources
    {
        private static readonly JsonSerializerOptions options_ = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() }
        };

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = Find(path);
            if (file == null) return null;
            string text = File.ReadAllText(file);
            Object loaded;
            // Only TextAsset, Object and ScriptableObject types load here, and any other type
            // gives null. Unity also loads prefabs, textures and other asset kinds this way.
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object)) loaded = new TextAsset(text);
            else if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance)) loaded = (Object)JsonSerializer.Deserialize(text, systemTypeInstance, options_);
            else return null;
            loaded.name = Path.GetFileNameWithoutExtension(file);
            return loaded;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        private static string Find(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder)) return null;
            foreach (string file in Directory.GetFiles(folder))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full)) return file;
            }
            return null;
        }
    }
}
