// Stand-in for the Unity engine (not the engine): Application, scenes, PlayerPrefs, Input, Screen, Debug and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>Not Android unless a caller sets it.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
        public static void LoadLevel(string name) { EngineHost.RequestScene(name); }
        public static int loadedLevel { get { return EngineHost.active.buildIndex; } }
    }

    /// <summary>Kept in a JSON file, so a save survives a restart of the program.</summary>
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(AppContext.BaseDirectory, "player.prefs.json");
        static Dictionary<string, string> data;
        static string loadedFrom;

        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    data = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return data;
            }
        }
        /// <summary>
        /// Every set writes the file at once; Unity keeps changes in memory until Save is called or
        /// the application quits.
        /// </summary>
        static void Set(string key, string value) { Data[key] = value; Save(); }
        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Data)); }

        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Save(); }
        public static void DeleteAll() { Data.Clear(); Save(); }
    }

    /// <summary>Writes and reads public fields; as Unity's does, it writes a null list or array field as empty.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written here as well, and private [SerializeField] fields are not;
        /// Unity's JsonUtility writes serialized fields only, private [SerializeField] ones
        /// included.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { EmptyForNull } }
        };

        static void EmptyForNull(JsonTypeInfo info)
        {
            foreach (var p in info.Properties.Where(p => p.Get != null && typeof(System.Collections.IList).IsAssignableFrom(p.PropertyType)))
            {
                var get = p.Get;
                var type = p.PropertyType;
                p.Get = o => get(o) ?? (type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
            }
        }

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class Input
    {
        /// <summary>Set by the host, as the pointer moves.</summary>
        public static Vector3 mousePosition;
        static readonly HashSet<string> down = new HashSet<string>();
        public static void PressKey(string name) { down.Add(name); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        internal static void EndFrame() { down.Clear(); }
    }

    public struct Resolution { public int height; }

    public static class Screen
    {
        /// <summary>
        /// A fixed height; Unity reports the display's actual resolution.
        /// </summary>
        public static Resolution currentResolution = new Resolution { height = 1080 };
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static Logger unityLogger = new Logger();
        public static void Log(object message) { if (unityLogger.logEnabled) Console.WriteLine("[log] " + message); }
        public static void LogError(object message) { if (unityLogger.logEnabled) Console.WriteLine("[error] " + message); }
        /// <summary>
        /// This prints even when logEnabled is false; in Unity, turning logEnabled off suppresses
        /// exceptions as well.
        /// </summary>
        public static void LogException(Exception e) { Console.WriteLine("[exception] " + e); }
    }

    public static class LayerMask
    {
        /// <summary>The project's layers, as its settings name them.</summary>
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Shop" };
        public static int NameToLayer(string name) { return Array.IndexOf(layers, name); }
    }

    public static class StaticBatchingUtility
    {
        /// <summary>Marks the hierarchy as batched; batched objects must not move.</summary>
        public static void Combine(GameObject root) { root.isStatic = true; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }
    public struct Scene
    {
        public string name;
        public int buildIndex;
        public bool isLoaded;
        public int handle;
    }

    public static class SceneManager
    {
        /// <summary>Raised after every object of a new scene has woken, before any Start.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(int index) { EngineHost.RequestScene(index); }
        public static void LoadScene(string name) { EngineHost.RequestScene(name); }
        public static Scene GetActiveScene() { return EngineHost.active; }
        internal static void RaiseLoaded(Scene s)
        {
            foreach (var handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try { ((Action<Scene, LoadSceneMode>)handler)(s, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
