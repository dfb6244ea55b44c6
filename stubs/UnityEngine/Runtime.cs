// Stand-in for the Unity engine (UnityEngine): time, screen, input, random, logging, saved prefs, resources, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1440 by 2560 here, whereas Unity reports the real screen or
        /// window.
        /// </summary>
        public static int width => 1440;
        public static int height => 2560;
        public static bool fullScreen { get; set; } = true;
    }

    /// <summary>Set by UnityHost; button edges and keys last one frame.</summary>
    public static class Input
    {
        internal static bool Held;
        internal static HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        private static bool _wasHeld, _down, _up;
        private static HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// The button argument is ignored, so every button index reports the same single button's
        /// edges, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return _down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return _up;
        }

        /// <summary>
        /// True only in the frame after PressKey, just like GetKeyDown, whereas Unity's GetKey
        /// stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return _keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keys.Contains(key);
        }

        internal static void BeginFrame()
        {
            _down = Held && !_wasHeld;
            _up = !Held && _wasHeld;
            _wasHeld = Held;
            _keys = Pressed;
            Pressed = new HashSet<KeyCode>();
        }
    }

    public static class Random
    {
        internal static System.Random Source = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return Source.Next(minInclusive, maxExclusive);
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble stays below 1, so maxInclusive is never returned, unlike Unity's float
            // Range, which can return it.
            return minInclusive + (float)Source.NextDouble() * (maxInclusive - minInclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        /// <summary>
        /// Always Android here, whereas Unity reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
    }

    /// <summary>Kept in memory; written to PlayerPrefs.json in the data folder on Save.</summary>
    public static class PlayerPrefs
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        internal static Dictionary<string, object> Values = new Dictionary<string, object>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out object v) ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out object v) ? Convert.ToInt32(v) : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
        }

        internal static void Load()
        {
            Values = File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath), Settings)
                : new Dictionary<string, object>();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        internal static string Folder;

        /// <summary>A registered prefab (or its component T), else a TextAsset from a .csv/.txt/.json file, else null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (Engine.Prefabs.TryGetValue(path, out GameObject prefab))
            {
                return prefab as T ?? prefab.GetComponent<T>();
            }
            foreach (string ext in new[] { ".csv", ".txt", ".json" })
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
                }
            }
            return null;
        }
    }

    public sealed class Coroutine
    {
        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public enum KeyCode
    {
        A, B, D, E, M, S, V,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    public enum TextAnchor
    {
        MiddleCenter
    }

    public enum TextureFormat
    {
        ARGB32
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
