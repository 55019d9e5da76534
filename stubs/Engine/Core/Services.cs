// Stand-in for Unity's Debug, Application, Screen, PlayerPrefs, Resources and the print helper Out.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine.StandIn
{
    public static class Out
    {
        static readonly object gate = new object();
        public static void Print(string tag, string text)
        {
            text = (text ?? "").Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
            Line(text.Length == 0 ? "[" + tag + "]" : "[" + tag + "] " + text);
        }
        internal static void Line(string line)
        {
            lock (gate) { Console.Out.WriteLine(line); Console.Out.Flush(); }
        }
    }
}

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public static class Debug
    {
        static string S(object o) => o?.ToString() ?? "Null";
        public static void Log(object message) => Out.Print("log", S(message));
        public static void LogWarning(object message) => Out.Print("warn", S(message));
        public static void LogError(object message) => Out.Print("error", S(message));
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(Exception e) => World.Report(e, "error");
    }

    public static class Application
    {
        internal static bool quitRequested;
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
                p = Path.GetFullPath(p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        /// <summary>
        /// Platform, the mobile flag and the version are fixed values here, unlike Unity, which
        /// reports the device the player runs on and the version set for the build.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static string version => "1.0.1";
        public static void OpenURL(string url) => Out.Print("url", url);
        /// <summary>
        /// Only prints a line and sets quitRequested, unlike Unity, which shuts the player down.
        /// </summary>
        public static void Quit() { Out.Print("quit", ""); quitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920, unlike Unity, which reports the current screen or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    // In memory, written to persistentDataPath/playerprefs.json on every change; values kept as
    // "i:", "f:" or "s:" prefixed strings.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
        static Dictionary<string, string> D
        {
            get
            {
                if (data != null) return data;
                try { data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : null; }
                catch (Exception) { data = null; }
                return data ??= new Dictionary<string, string>();
            }
        }
        internal static void Forget() { data = null; }
        static void Put(string key, string v) { D[key] = v; Save(); }
        static string Get(string key, char kind) => D.TryGetValue(key, out var v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null;
        public static void SetInt(string key, int value) => Put(key, "i:" + value);
        public static void SetFloat(string key, float value) => Put(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Put(key, "s:" + (value ?? ""));
        public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s && int.TryParse(s, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Get(key, 'f') is string s && float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteKey(string key) { if (D.Remove(key)) Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(D));
    }

    // No asset files exist: every load returns a blank placeholder named after its path (a prefab
    // placeholder is named after the last path segment, as Unity names prefabs by file name).
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (cache.TryGetValue((path, type), out var o) && !Object.IsNull(o)) return o;
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                var go = cache.TryGetValue((path, typeof(GameObject)), out var g) && !Object.IsNull(g) ? (GameObject)g : Prefab(path);
                o = type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(64, 64);
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(64, 64) { name = path }, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
            else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(type);
            else return null;
            if (o == null) return null;
            if (!(o is Component) && !(o is GameObject)) o.name = path;
            return cache[(path, type)] = o;
        }
        static GameObject Prefab(string path)
        {
            int i = path.LastIndexOf('/');
            var go = new GameObject(i >= 0 ? path.Substring(i + 1) : path, true) { asset = true };
            cache[(path, typeof(GameObject))] = go;
            return go;
        }
        // A folder or sprite sheet holds the one placeholder that Load gives for its path.
        public static T[] LoadAll<T>(string path) where T : Object => Load(path, typeof(T)) is T o ? new[] { o } : new T[0];
        /// <summary>
        /// Frees nothing and returns an operation that is already done, unlike Unity, which unloads
        /// unreferenced assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
    }
}
