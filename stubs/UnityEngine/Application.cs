// Stand-in for Unity's Application, Debug, PlayerPrefs and SceneManager. Pages opened and quits are
// recorded and logged, not acted on; persistentDataPath comes from a setting.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public const string data_path_setting = "UNITY_PERSISTENT_DATA_PATH";
        public static readonly List<string> openedURLs = new List<string>();
        public static bool quitRequested { get; private set; }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(data_path_setting);
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "unity-stand-in");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool CanStreamedLevelBeLoaded(string levelName) => Host.HasScene(levelName);

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }

        internal static void Reset()
        {
            openedURLs.Clear();
            quitRequested = false;
        }
    }

    public static class Debug
    {
        // Every line logged, for the host to read.
        public static readonly List<string> logged = new List<string>();
        public static bool echo = true;

        static void Write(string line)
        {
            logged.Add(line);
            if (echo) Console.WriteLine(line);
        }

        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogException(Exception exception) => Write("Exception: " + exception);
    }

    /// <summary>
    /// Holds ints only, kept in memory for this run; Unity's PlayerPrefs also stores floats and
    /// strings and writes them to disk for later runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;

        internal static void Reset() => ints.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// LoadScene ignores its mode, so Additive replaces the scene just as Single does, whereas
    /// Unity keeps the open scenes.
    /// </summary>
    public static class SceneManager
    {
        // Completes at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.RequestScene(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Host.active_scene };
    }
}
