// Stand-in for the Unity engine's runtime services: time, input, screen, application, player prefs (kept
// in a file beside the program), resources (read from the Resources folder shipped beside the program)
// and the debug log.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static Time()
        {
            Reset();
        }

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; }
        public static float fixedDeltaTime { get; set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            unscaledTime += dt;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = timeSinceLevelLoad = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown, mouseUp;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only button 0 ever reports a press or release here, unlike Unity, which also tracks the
        /// right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1000 here, unlike Unity, which gives the real screen height in pixels.
        /// </summary>
        public static int height { get { return 1000; } }
    }

    public enum SystemLanguage
    {
        Chinese = 6, Czech = 7, English = 10, Greek = 16, Hungarian = 18, Japanese = 22, Korean = 23,
        Polish = 27, Romanian = 29, Russian = 30, Slovak = 32, Turkish = 37,
        Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41
    }

    public static class Application
    {
        /// <summary>
        /// A fixed string here, unlike Unity, which gives the version set in the player settings.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
        public static SystemLanguage systemLanguage { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        internal static bool quitRequested;

        public static void LoadLevel(string name)
        {
            Debug.Log("LoadLevel " + name);
            Engine.pendingScene = name;
        }

        /// <summary>
        /// Only logs the URL here, unlike Unity, which hands it to the operating system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        /// <summary>
        /// Only sets a flag here, unlike Unity, which closes the running player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }

    /// <summary>Kept between runs in PlayerPrefs.txt beside the program, one key=value a line: read at first
    /// use, written at every change.</summary>
    public static class PlayerPrefs
    {
        private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                    {
                        int at = line.LastIndexOf('=');
                        values[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
                    }
                }
                return values;
            }
        }

        private static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values) { lines.Add(pair.Key + "=" + pair.Value); }
            File.WriteAllLines(file, lines);
        }

        public static void DeleteAll() { values = new Dictionary<string, int>(); Save(); }
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.ContainsKey(key) ? Values[key] : defaultValue; }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (File.Exists(file + ".txt")) { asset = new TextAsset(File.ReadAllText(file + ".txt")); }
            else if (File.Exists(file + ".png")) { asset = new Texture2D(); }
            if (asset != null) { asset.name = Path.GetFileName(path); }
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Engine.errors.Add(message.ToString());
            Console.WriteLine("Error: " + message);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here, unlike Unity, which keeps it in the attribute's header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        /// <summary>
        /// The height is dropped here, unlike Unity, which keeps it in the attribute's height
        /// field.
        /// </summary>
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}

// Imported with `using` by src only; no type from them is used.
namespace UnityEngine.UI { }
namespace UnityEngine.SocialPlatforms { }
