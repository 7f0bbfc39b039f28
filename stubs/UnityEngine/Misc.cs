// Stand-in for the Unity engine: Time, Debug, Input, Application, JsonUtility, Screen, Camera and the script attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static double now, fixedNow, levelLoad;
        static float delta;
        static bool inFixed;

        public static float time => (float)timeAsDouble;
        internal static double timeAsDouble => inFixed ? fixedNow : now;
        public static float deltaTime => inFixed ? fixedDeltaTime : delta;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad => (float)(now - levelLoad);

        internal static void Reset()
        {
            now = fixedNow = levelLoad = 0; delta = 0; inFixed = false;
            timeScale = 1f; fixedDeltaTime = 0.02f;
        }
        internal static void BeginFrame(float dt)
        {
            delta = dt * timeScale; now += delta;
        }
        internal static void BeginFixed() { fixedNow += fixedDeltaTime; inFixed = true; }
        internal static void EndFixed() { inFixed = false; }
        internal static void LevelLoaded() { levelLoad = now; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static readonly HashSet<object> held = new HashSet<object>(), down = new HashSet<object>();

        /// <summary>
        /// Any button name is accepted and simply reads as not pressed, whereas Unity throws when
        /// the button is not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void Set(object input, bool isDown)
        {
            if (isDown && held.Add(input)) down.Add(input);
            else if (!isDown) held.Remove(input);
        }
        internal static void EndFrame() { down.Clear(); }
        internal static void Clear() { held.Clear(); EndFrame(); }
    }

    public static class Application
    {
        /// <summary>
        /// This is always true, whereas Unity gives false for scripts running in the editor outside
        /// play mode.
        /// </summary>
        public static bool isPlaying => true;
        public static string persistentDataPath => EngineHost.PersistentDataPath;
        /// <summary>
        /// The URL is only recorded for the host and nothing is opened.
        /// </summary>
        public static void OpenURL(string url) => EngineHost.OpenedUrls.Add(url);
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json with IncludeFields writes public fields and public properties but skips
        /// private SerializeField fields, unlike Unity's JsonUtility, which writes those fields and
        /// no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static float dpi { get; internal set; } = 96f;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main => EngineHost.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
        public RequireComponent(Type type, Type type2) { }
        public RequireComponent(Type type, Type type2, Type type3) { }
    }
}
