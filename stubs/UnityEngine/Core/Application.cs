// Engine stand-in: application paths (under the folder the host chooses), platform and log callbacks.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_Root = Path.Combine(Environment.CurrentDirectory, ".run");
        static string s_DataPath;
        static bool s_Editor;

        /// <summary>Sets the folders: dataPath (the game's Assets folder) and the root under which the others are made.</summary>
        internal static void SetFolders(string dataPath, string root, bool editor)
        {
            s_Editor = editor;
            s_DataPath = Path.GetFullPath(dataPath).Replace('\\', '/');
            s_Root = Path.GetFullPath(root).Replace('\\', '/');
            Directory.CreateDirectory(persistentDataPath);
            Directory.CreateDirectory(temporaryCachePath);
        }

        public static string dataPath { get { return s_DataPath ?? Path.Combine(s_Root, "Assets").Replace('\\', '/'); } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string persistentDataPath { get { return s_Root.Replace('\\', '/') + "/persistent"; } }
        public static string temporaryCachePath { get { return s_Root.Replace('\\', '/') + "/cache"; } }

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return s_Editor; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        public static event LogCallback logMessageReceived;
        /// <summary>A new run starts with no one listening to the log.</summary>
        internal static void ClearLogCallbacks() { logMessageReceived = null; }
        internal static void Notify(string condition, string stack, LogType type)
        {
            logMessageReceived?.Invoke(condition, stack, type);
        }

        /// <summary>Set when Quit was called; the host ends its frame loop.</summary>
        public static bool quitRequested { get; private set; }
        public static void Quit() { quitRequested = true; EngineLoop.Broadcast("OnApplicationQuit", null); }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
