// Stand-in for the Unity engine: Time, Input, Screen, PlayerPrefs, Debug, JsonUtility, LayerMask and the
// attributes, as src/ and the example call them. Host members (set by the example, not by scripts) are
// marked "host".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public const float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        /// <summary>
        /// Every frame counts as exactly fixedDeltaTime times timeScale, so with timeScale 1 each
        /// frame is 0.02 s. Unity measures the real time between frames instead.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
        internal static double now;
        public static float time => (float)now;
        internal static int frameCount;
    }

    public enum KeyCode { None, Space, A, D, P, S, W }

    public class Gyroscope
    {
        public bool enabled;
        public Vector3 gravity { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouse, mouseDown, mouseUp;
        public static Vector3 mousePosition { get; private set; }
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false. Unity also reports the
        /// right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;

        /// <summary>host: a key goes down; it reads as down during the next frame.</summary>
        public static void PressKey(KeyCode k) { if (held.Add(k)) down.Add(k); }
        /// <summary>host: a key comes up.</summary>
        public static void ReleaseKey(KeyCode k) { if (held.Remove(k)) up.Add(k); }
        /// <summary>host: a finger (mouse button 0) goes down at a screen pixel.</summary>
        public static void Touch(float x, float y) { mousePosition = new Vector3(x, y, 0); if (!mouse) mouseDown = true; mouse = true; }
        /// <summary>host: the finger comes up at a screen pixel.</summary>
        public static void Lift(float x, float y) { mousePosition = new Vector3(x, y, 0); if (mouse) mouseUp = true; mouse = false; }
        /// <summary>host: the x part of the gravity that the gyroscope reports.</summary>
        public static void Tilt(float x) { gyro.gravity = new Vector3(x, -1, 0); }

        internal static void EndFrame() { down.Clear(); up.Clear(); mouseDown = mouseUp = false; }
        internal static void Reset()
        {
            held.Clear(); EndFrame(); mouse = false; mousePosition = Vector3.zero; gyro = new Gyroscope();
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        /// <summary>
        /// The fullscreen argument is ignored, and only width and height change. Unity also
        /// switches the window mode.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    /// <summary>
    /// Kept in a text file, one key a line; the path is $UNITY_PLAYERPREFS, else unity-playerprefs.txt in
    /// the user's local data folder. Every Set writes the file.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string path;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-playerprefs.txt");
                values = new Dictionary<string, object>();
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length == 3) values[p[0]] = p[1] == "i" ? int.Parse(p[2]) : p[2];
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(path, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : "s") + "\t" + kv.Value));
        }

        /// <summary>Read the file again on next use (the path may have changed).</summary>
        internal static void Reload() { values = null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
        public static void LogException(Exception e)
        {
            // Unlike Unity, the exception is also added to PlayerLoop.Errors before it is printed.
            PlayerLoop.Errors.Add(e);
            Console.WriteLine("EXCEPTION: " + e);
        }
        /// <summary>
        /// This draws nothing, whereas Unity shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class JsonUtility
    {
        /// <summary>Public fields under their names.</summary>
        public static string ToJson(object obj)
        {
            var sb = new StringBuilder("{");
            // Only public instance fields are written, and values that are neither strings nor
            // bools go through Convert.ToString. Unity also writes private [SerializeField]
            // fields, and it writes arrays and nested serializable objects as JSON.
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (sb.Length > 1) sb.Append(',');
                object v = f.GetValue(obj);
                sb.Append('"').Append(f.Name).Append("\":");
                if (v is string s) sb.Append('"').Append(s.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
                else if (v is bool b) sb.Append(b ? "true" : "false");
                else sb.Append(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
            }
            return sb.Append('}').ToString();
        }
    }

    public struct LayerMask
    {
        public int value;
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }, { "Protect", 8 },
        };
        /// <summary>
        /// Names come only from this fixed table. Unity reads the project's layer settings, and
        /// like this stub it gives -1 for an unknown name.
        /// </summary>
        public static int NameToLayer(string name) => layers.TryGetValue(name, out int l) ? l : -1;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}
