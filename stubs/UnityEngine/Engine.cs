// Stand-in for Unity's static services: Time, Debug, Application, Input, PlayerPrefs, Resources and
// the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Log(message?.ToString());
    }

    public static class Application
    {
        /// <summary>The stand-in opens nothing: it logs the address.</summary>
        public static void OpenURL(string url) => Host.Log("open url: " + url);
        /// <summary>
        /// This only raises Host.QuitRequested; in a Unity player, Quit closes the application.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        /// <summary>
        /// This is settable here, unlike Unity's read-only Input.mousePosition.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
    }

    /// <summary>In memory; Save writes a JSON file when the host names one in FilePath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values = new Dictionary<string, string>();
        private static string _filePath;

        public static string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                _values = value != null && File.Exists(value)
                    ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(value))
                    : new Dictionary<string, string>();
            }
        }

        public static bool HasKey(string key) => _values.ContainsKey(key);
        public static void DeleteKey(string key) => _values.Remove(key);
        public static void SetInt(string key, int value) => _values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => _values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => _values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => _values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => _values.TryGetValue(key, out var v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => _values.TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Writes only when FilePath is set, and nothing is written on quit, while Unity also saves
        /// PlayerPrefs when the application quits.
        /// </summary>
        public static void Save()
        {
            if (_filePath != null) File.WriteAllText(_filePath, JsonConvert.SerializeObject(_values, Formatting.Indented));
        }
    }

    /// <summary>
    /// Loads from Resources beside the program: a TextAsset from PATH.json, a ScriptableObject
    /// from PATH.json through JsonUtility, and blank placeholder art (Sprite, AudioClip, Material)
    /// for any path.
    /// </summary>
    public static class Resources
    {
        private static readonly string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T) Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(Root, path + ".json");
            if (type == typeof(TextAsset))
                return !File.Exists(file) ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (!File.Exists(file)) return null;
                var asset = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
                asset.name = Path.GetFileName(path);
                return asset;
            }
            // Any other type gets a blank object named after the path, even where no asset exists,
            // unlike Unity, which gives null for a missing asset.
            var blank = (Object) Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        /// <summary>
        /// Does nothing here; Unity's version returns an AsyncOperation and unloads assets that are
        /// no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { Type = type; }
        public Type Type { get; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners added here stand for the persistent calls set in the inspector: a method of an
    /// object, with a constant argument where the inspector gives one.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        internal List<(Delegate Call, object[] Args)> Listeners = new List<(Delegate, object[])>();
        public void AddListener(Action call) => Listeners.Add((call, Array.Empty<object>()));
        public void AddListener<T>(Action<T> call, T argument) => Listeners.Add((call, new object[] { argument }));
        public void Invoke()
        {
            foreach (var (call, args) in Listeners.ToList())
            {
                try { call.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }
}
