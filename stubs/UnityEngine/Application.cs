// Stand-in for the Unity engine: Application. Folders come from the environment (UNITY_PERSISTENT_DATA_PATH,
// UNITY_DATA_PATH, UNITY_STREAMING_ASSETS_PATH) with defaults under <cwd>/UnityData, or from SetPaths (tests).
using System;
using System.IO;

namespace UnityEngine
{
    public static partial class Application
    {
        static string s_PersistentDataPath, s_DataPath, s_StreamingAssetsPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every Debug line and logged exception (tests subscribe to see script errors).</summary>
        public static event LogCallback logMessageReceived;

        public static string version { get; set; } = "1.0";
        public static bool isPlaying { get { return true; } }
        /// <summary>Kept only: frames are driven by EngineLoop.</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>True once Quit was called.</summary>
        public static bool isQuitting { get; private set; }

        /// <summary>The folder exists once asked for, as on a device.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = s_PersistentDataPath ?? (s_PersistentDataPath = FromEnv("UNITY_PERSISTENT_DATA_PATH", "persistent"));
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string dataPath { get { return s_DataPath ?? (s_DataPath = FromEnv("UNITY_DATA_PATH", "Assets")); } }
        public static string streamingAssetsPath { get { return s_StreamingAssetsPath ?? (s_StreamingAssetsPath = FromEnv("UNITY_STREAMING_ASSETS_PATH", Path.Combine("Assets", "StreamingAssets"))); } }

        static string FromEnv(string variable, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(v)) v = Path.Combine(Directory.GetCurrentDirectory(), "UnityData", fallback);
            return Path.GetFullPath(v);
        }

        /// <summary>Host / tests: the three folders (null = from the environment / default).</summary>
        public static void SetPaths(string persistentDataPath, string dataPath, string streamingAssetsPath)
        {
            s_PersistentDataPath = persistentDataPath == null ? null : Path.GetFullPath(persistentDataPath);
            s_DataPath = dataPath == null ? null : Path.GetFullPath(dataPath);
            s_StreamingAssetsPath = streamingAssetsPath == null ? null : Path.GetFullPath(streamingAssetsPath);
        }

        /// <summary>OnApplicationQuit on every script, then the scene's objects are destroyed; isQuitting becomes true.</summary>
        public static void Quit()
        {
            if (isQuitting) return;
            isQuitting = true;
            EngineLoop.Quit();
        }

        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        internal static void ResetState()
        {
            isQuitting = false;
        }
    }
}
