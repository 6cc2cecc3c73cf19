// Stand-in for Unity (the engine is not rebuilt): values, time, prefs, resources, assets and the
// components that src/ calls, plus FrameLoop, a small frame loop of its own that is not a Unity API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static float Distance(Vector3 a, Vector3 b) =>
            (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    public struct Quaternion
    {
        /// <summary>
        /// This stub gives Quaternion no fields, so identity carries no rotation data; Unity's
        /// identity has w equal to 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
    }

    public static class Time
    {
        internal static int frame;
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, and deltaTime equals fixedDeltaTime; in Unity
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float time => frame * fixedDeltaTime;
    }

    /// <summary>Not a Unity API: runs the scene's frames, as the engine's player loop would.</summary>
    public static class FrameLoop
    {
        /// <summary>One frame: Start where not yet run, Update, FixedUpdate, due invokes, then time advances.</summary>
        public static void Step()
        {
            var behaviours = GameObject.scene.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
            void Each(Action<MonoBehaviour> action)
            {
                foreach (var behaviour in behaviours)
                {
                    if (behaviour && behaviour.gameObject.activeInHierarchy) action(behaviour);
                }
            }

            Each(behaviour =>
            {
                if (behaviour.started) return;
                behaviour.started = true;
                behaviour.Call("Start");
            });
            Each(behaviour => behaviour.Call("Update"));
            // FixedUpdate runs exactly once a frame and after Update here; Unity runs it zero or
            // more times a frame, before Update.
            Each(behaviour => behaviour.Call("FixedUpdate"));
            Each(behaviour => behaviour.RunInvokes());
            Time.frame++;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0; i--) Step();
        }

        /// <summary>Destroys every object of the scene, so that a new one can be built.</summary>
        public static void Clear()
        {
            foreach (var go in GameObject.scene.ToArray()) Object.Destroy(go);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    /// <summary>
    /// Only three values, numbered 0 to 2 here; Unity's enum lists many more languages, with other
    /// numbers.
    /// </summary>
    public enum SystemLanguage { English, Russian, Unknown }

    public static class Application
    {
        /// <summary>
        /// Always true here; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying => true;

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ru": return SystemLanguage.Russian;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
    }

    /// <summary>Keeps its values in PlayerPrefs.txt in the working folder, one key TAB value a line.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// A file relative to the working folder; Unity keeps prefs in a platform store and also
        /// saves them on quit, which this stub never does.
        /// </summary>
        private const string file = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values => values ?? (values = File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('\t', 2)).ToDictionary(pair => pair[0], pair => pair[1])
            : new Dictionary<string, string>());

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllLines(file, Values.Select(pair => pair.Key + "\t" + pair.Value));
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Not a Unity API: the host puts an asset at a path, as Unity's Resources folder does.</summary>
        public static void Add(string path, Object asset) => assets[path] = asset;

        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out var asset) ? asset as T : null;

        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(pair => pair.Key.StartsWith(path.TrimEnd('/') + "/")).Select(pair => pair.Value).OfType<T>().ToArray();
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    public class Sprite : Object { }

    public class Material : Object { }

    public class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length { get; set; }
    }

    public class AudioSource : MonoBehaviour
    {
        private float end = -1;
        public AudioClip clip;
        public bool isPlaying => Time.time < end;
        public void Play() => end = Time.time + (clip ? clip.length : 0);
    }

    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        public Material[] materials { get => (Material[])_materials.Clone(); set => _materials = (Material[])value.Clone(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
    }

    public class Collider : Component { }
}
