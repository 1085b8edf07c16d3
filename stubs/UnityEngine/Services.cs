// Stand-in for the Unity engine's services: time, saved preferences, resources, scenes, input,
// the application, the screen and logging. Only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => Engine.FrameTime;
        public static float fixedUnscaledDeltaTime => timeScale > 0 ? fixedDeltaTime / timeScale : 0;
    }

    public static class PlayerPrefs
    {
        // The file that keeps the preferences between runs; a host or a test may point it elsewhere.
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Application.productName, "PlayerPrefs.txt");
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1])) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0;
        public static string GetString(string key) => Values.TryGetValue(key, out string v) ? v : string.Empty;
        public static void SetInt(string key, int value) => Values[key] = value.ToString(CultureInfo.InvariantCulture);
        public static void SetFloat(string key, float value) => Values[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string value) => Values[key] = value;

        public static void DeleteAll()
        {
            values = new Dictionary<string, string>();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + Uri.EscapeDataString(p.Value)));
        }

        // Forgets what is in memory, so the next read comes from the file, as after a restart.
        public static void Reload() => values = null;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (!assets.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                // Only a .txt file in a Resources folder beside the program is found, always as a
                // TextAsset, and a miss is kept as null; Unity loads other kinds of asset too.
                asset = File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
                assets[path] = asset;
            }
            return asset;
        }
    }

    public enum KeyCode
    {
        None,
        Space,
        G
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
        // No host has a keyboard axis: the game reads the on-screen stick.
        public static float GetAxis(string axisName) => 0;
    }

    public static class Application
    {
        public static string productName => Assembly.GetEntryAssembly()?.GetName().Name ?? "Game";

        public static void Quit() => Engine.quitRequested = true;

        /// <summary>
        /// Prints the address; Unity opens it instead.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        // Writes the screen, superSize times larger, as a PNG file.
        public static void CaptureScreenshot(string filename, int superSize)
        {
            // Only the main camera's background colour, or black, fills the image, not the drawn
            // frame that Unity captures.
            var screen = new Texture2D(Screen.width * superSize, Screen.height * superSize);
            screen.Fill(Camera.main?.backgroundColor ?? Color.black);
            File.WriteAllBytes(filename, screen.EncodeToPNG());
        }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// Draws nothing; Unity shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
