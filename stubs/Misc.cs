// Stand-in for the Unity engine's device, settings, audio, animation and logging members (not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>The text file that keeps the values between runs; null keeps them in memory only.</summary>
        public static string path;
        static Dictionary<string, string> values;
        static string loadedFrom;

        internal static void Reload() { values = null; }
        static Dictionary<string, string> Values()
        {
            if (values == null || loadedFrom != path)
            {
                values = new Dictionary<string, string>();
                loadedFrom = path;
                if (path != null && File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
            }
            return values;
        }
        static void Set(string key, string value)
        {
            Values()[key] = value;
            // Each set rewrites the whole file at once in this stub, while Unity keeps changes in
            // memory and writes them on Save or when the application quits.
            Save();
        }
        public static void Save()
        {
            if (path != null) File.WriteAllLines(path, Values().Select(p => p.Key + "\t" + p.Value));
        }
        public static int GetInt(string key, int defaultValue = 0) { return Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values().TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope;
        public static int graphicsMemorySize = 2048;
        public static int graphicsShaderLevel = 50;
        public static bool graphicsMultiThreaded = true;
        public static Rendering.GraphicsDeviceType graphicsDeviceType = Rendering.GraphicsDeviceType.OpenGLES3;
        public static string graphicsDeviceVersion = "OpenGL ES 3.0";
        public static int supportedRenderTargetCount = 8;
        public static int systemMemorySize = 4096;
        public static int processorFrequency = 2000;
        public static int processorCount = 8;
        public static string deviceName = Environment.MachineName;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
    }

    public static class Input
    {
        public static readonly Gyroscope gyro = new Gyroscope();
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class RenderSettings { public static bool fog = true; }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
        public static void LogException(Exception e) { Console.WriteLine(e); }
        /// <summary>
        /// Empty in this stub: Unity draws the ray as a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only prints the clip name here, and isPlaying stays true until Stop, whereas Unity
        /// plays the sound and clears isPlaying once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; if (clip != null) Console.WriteLine("audio: " + clip.name); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Console.WriteLine("audio: " + (clip == null ? "none" : clip.name)); }
    }

    public class AudioListener : Behaviour { }

    public class Camera : Behaviour { }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Sprite : Object { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>Timed events the scene wires: each runs its time after the object becomes active.</summary>
        public List<KeyValuePair<float, Action>> events = new List<KeyValuePair<float, Action>>();
        readonly List<string> triggers = new List<string>();
        float since;

        /// <summary>
        /// Triggers pile up and are never consumed in this stub, whereas Unity resets a trigger
        /// once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public bool Triggered(string name) { return triggers.Contains(name); }
        void OnEnable() { since = 0f; }
        void Update()
        {
            float before = since;
            since += Time.deltaTime;
            foreach (KeyValuePair<float, Action> e in events.ToList())
                if (before < e.Key && since >= e.Key) e.Value();
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { OpenGLES2 = 8, OpenGLES3 = 11, Vulkan = 21, Null = 4 }
}

namespace UnityEngine.Animations
{
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static string loadedDeviceName = "";
        public static bool enabled;
        /// <summary>
        /// The device name takes effect at once here, whereas Unity loads the device at the end of
        /// the frame.
        /// </summary>
        public static void LoadDeviceByName(string deviceName) { loadedDeviceName = deviceName; }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }
    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, new Dictionary<string, object>());
        }
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Events are only printed to the console and always report Ok in this stub; nothing is
            // sent to the analytics service.
            Console.WriteLine("analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.RemoveAll(c => c == call); }
        public void Invoke() { foreach (UnityAction c in calls.ToList()) c(); }

        // A listener whose target is a cloned component is bound to the clone.
        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            UnityEvent e = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction c in calls)
                e.calls.Add(c.Target is Object t && map.TryGetValue(t, out Object m) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), m, c.Method) : c);
            return e;
        }
    }
}
