// Stand-in for the Unity engine's runtime services: Time, Input, Camera, Debug, Application, Screen, PlayerPrefs,
// attributes, Canvas, CanvasGroup, Animator, ParticleSystem, Gradient, SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Engine services kept as static state for a host: Input holds held buttons and keys pressed
    /// for one frame, Animator queues delayed actions that RunDue fires, and errors and the quit
    /// request are written to Engine.
    /// </summary>
    public static class Time
    {
        internal static double clock;
        public static float time => (float)clock;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape = 27, W = 119 }

    public static class Input
    {
        static readonly HashSet<int> held = new HashSet<int>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button) => held.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        // Host: presses or releases a mouse button.
        public static void SetMouseButton(int button, bool down)
        {
            if (down) held.Add(button);
            else held.Remove(button);
        }
        // Host: GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) => keys.Add(key);

        internal static void EndFrame() => keys.Clear();
        internal static void Clear() { EndFrame(); held.Clear(); mousePosition = Vector3.zero; }
    }

    public class Camera : Behaviour
    {
        static Camera _main;
        /// <summary>
        /// Creates a camera object when none exists, unlike Unity, which returns null when no
        /// enabled camera is tagged MainCamera.
        /// </summary>
        public static Camera main => _main ? _main : (_main = new GameObject("Main Camera").AddComponent<Camera>());
        // World space is screen space here.
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Debug
    {
        /// <summary>
        /// Messages are printed only when the environment variable UNITY_LOG is "1", unlike Unity,
        /// which always writes to its log; LogError still records every message in Engine.Errors.
        /// </summary>
        static readonly bool on = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";
        public static void Log(object message) { if (on) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (on) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message)
        {
            Engine.Errors.Add(message?.ToString());
            if (on) Console.Error.WriteLine("Error: " + message);
        }
        public static void LogException(Exception e) => LogError(e);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "game-data");
        /// <summary>
        /// Fixed values, unlike Unity, which reports the platform actually running and the real
        /// network state.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            // Appends the URL to urls.log in the data folder instead of opening it as Unity does.
            File.AppendAllText(Path.Combine(persistentDataPath, "urls.log"), url + "\n");
        }
        /// <summary>
        /// Only sets a flag for the host, where Unity closes the player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 portrait screen whose safe area is the whole screen, unlike Unity,
        /// which reports the device's size and insets.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    // Kept in memory and written to playerprefs.json in the data folder on every change.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        static Store s = new Store();
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void Load()
        {
            s = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store() : new Store();
        }
        static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(s, Formatting.Indented));
        }

        static void Remove(string key) { s.ints.Remove(key); s.floats.Remove(key); s.strings.Remove(key); }
        public static int GetInt(string key, int defaultValue = 0) => s.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => s.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => s.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Remove(key); s.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); s.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); s.strings[key] = value ?? ""; Save(); }
        public static bool HasKey(string key) => s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
        public static void DeleteKey(string key) { Remove(key); Save(); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    // Keeps its parameters; host-registered events stand in for the animation events of the clips.
    public class Animator : Behaviour
    {
        internal static readonly List<(float at, Animator animator, Action action)> pending = new List<(float, Animator, Action)>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<(string name, float delay, Action action)> events = new List<(string, float, Action)>();

        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetBool(string name, bool value) { parameters[name] = value; if (value) Fire(name); }
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) { parameters[name] = true; Fire(name); }
        public void Play(string stateName) => Fire(stateName);

        // Host: when Play(name), SetTrigger(name) or SetBool(name, true) is called, action runs delay seconds later.
        public void AddEvent(string name, float delay, Action action) => events.Add((name, delay, action));

        void Fire(string name)
        {
            foreach (var e in events.Where(e => e.name == name)) pending.Add((Time.time + e.delay, this, e.action));
        }

        internal static void RunDue()
        {
            foreach (var p in pending.Where(p => p.at <= Time.time).OrderBy(p => p.at).ToList())
            {
                if (p.animator && p.animator.gameObject.activeInHierarchy && !p.animator.enabled) continue;
                pending.Remove(p);
                if (!p.animator || !p.animator.gameObject.activeInHierarchy) continue;
                try { p.action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public class ParticleSystem : Component
    {
        MinMaxGradient startColor;
        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public MinMaxGradient startColor { get => system.startColor; set => system.startColor = value; }
        }
        [Serializable]
        public struct MinMaxGradient
        {
            public Gradient gradient;
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; }
        }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
    }
    [Serializable]
    public struct GradientColorKey
    {
        public Color color; public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }
    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The old scene's objects are destroyed; the host builds no other scene.
        public static void LoadScene(int sceneBuildIndex)
        {
            // Destruction happens during this call, unlike Unity, which finishes loading the scene
            // in the next frame.
            foreach (var g in Engine.Objects.Where(g => g.transform.parent == null && !g.keptOnLoad)) Engine.DestroyNow(g);
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
