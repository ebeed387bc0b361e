// Stand-in for Unity's Application: data folders and quitting as the host sets them, the log event,
// and the old level calls.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static string dataPath { get { return Player.DataPath; } }
        public static string persistentDataPath { get { return Player.PersistentDataPath; } }
        /// <summary>
        /// Always true here; in Unity it is false in edit mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static void Quit()
        {
            Player.QuitRequested = true;
            Player.SendToAll("OnApplicationQuit");
        }

        /// <summary>
        /// Only logs the URL here, while Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
        public static int levelCount { get { return Player.Scenes.Length; } }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            var writer = type == LogType.Log ? Console.Out : Console.Error;
            writer.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ResetEvents() { logMessageReceived = null; }
    }
}
