// Stand-in for Unity's runtime services: Time, Random, Debug, Application, Screen, SystemInfo, PlayerPrefs
// (kept in a file under STANDIN_DATA), Resources (prefabs the host registers), attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter in this stub, whereas Unity lets scripts change the physics
        /// step.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
    }

    public static class Debug
    {
        internal static void Write(string line)
        {
            Engine.log.Add(line);
            if (Engine.echo) Console.Error.WriteLine(line);
        }
        public static void Log(object message) { Write(message?.ToString()); }
        public static void LogError(object message) { Write("Error: " + message); }
    }

    public enum RuntimePlatform { LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// Always reports LinuxPlayer in this stub, whereas Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        // The phone's browser: the URL is printed.
        public static void OpenURL(string url)
        {
            Debug.Write("OpenURL " + url);
            Console.WriteLine("OpenURL " + url);
        }
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("STANDIN_DATA");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ludo-standin");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Only stores the value in this stub; Unity uses it to keep the device screen from
        /// dimming.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // A STANDIN_DEVICE value wins; otherwise the id is a SHA-1 hash of machine and
                // user name, unlike Unity's platform-supplied device id.
                string id = Environment.GetEnvironmentVariable("STANDIN_DEVICE");
                if (!string.IsNullOrEmpty(id)) return id;
                using var sha = System.Security.Cryptography.SHA1.Create();
                return Convert.ToHexString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName))).ToLowerInvariant();
            }
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static bool dirty;
        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            dirty = false;
            values = System.IO.File.Exists(File)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, JsonElement>();
        }

        static PlayerPrefs()
        {
            Load();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Flush();
        }

        internal static void Flush() { if (dirty) Save(); }
        public static void Save()
        {
            dirty = false;
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }

        static void Set<T>(string key, T value) { values[key] = JsonSerializer.SerializeToElement(value); dirty = true; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Returns whatever the host registered under the path rather than loading an asset from a
        /// Resources folder as Unity does.
        /// </summary>
        public static Object Load(string path) { return Engine.Template(path); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspectorAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
    }
}
