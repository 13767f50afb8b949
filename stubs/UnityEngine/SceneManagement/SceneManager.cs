// Stand-in for the Unity engine: SceneManager. Scenes are builders registered by the host; a load happens at the
// start of the next EngineLoop.Frame (or at once via LoadSceneNow): old scene objects are destroyed (except
// DontDestroyOnLoad ones), the builder runs with lifecycle deferred, then Awake/OnEnable run.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_Name;

        internal Scene(string name) { m_Name = name; }

        public string name { get { return m_Name; } }

        public static bool operator ==(Scene a, Scene b) { return a.m_Name == b.m_Name; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Name != b.m_Name; }
        public override bool Equals(object obj) { return obj is Scene s && s == this; }
        public override int GetHashCode() { return m_Name == null ? 0 : m_Name.GetHashCode(); }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_Builders = new Dictionary<string, Action>();
        static string s_Active;
        static string s_PendingName;
        static LoadSceneMode s_PendingMode;
        static AsyncOperation s_PendingOp;
        static bool s_PendingFromEvent;

        /// <summary>Host: the builder creates the scene's objects when the scene loads.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            s_Builders[name] = builder;
        }

        public static Scene GetActiveScene() { return new Scene(s_Active ?? ""); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!s_Builders.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            s_PendingName = sceneName;
            s_PendingMode = mode;
            s_PendingOp = null;
            s_PendingFromEvent = !EngineLoop.InFrame;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            if (s_PendingName != sceneName) return null;
            s_PendingOp = new AsyncOperation();
            return s_PendingOp;
        }

        /// <summary>Host / tests: loads the scene immediately (same semantics as a load at frame start).</summary>
        public static void LoadSceneNow(string name)
        {
            if (!s_Builders.ContainsKey(name)) throw new ArgumentException("No scene registered as '" + name + "'.");
            s_PendingName = null;
            s_PendingOp = null;
            DoLoad(name, LoadSceneMode.Single);
        }

        internal static void ProcessPendingLoad()
        {
            if (s_PendingName == null) return;
            // A load asked for by a host event between frames (a tap, a key): Unity handles that event inside the
            // next frame, so the load comes a frame later, when that frame's ended touches are gone.
            if (s_PendingFromEvent) { s_PendingFromEvent = false; return; }
            if (s_PendingOp != null && !s_PendingOp.allowSceneActivation)
            {
                s_PendingOp.SetProgress(0.9f);
                return;
            }
            string name = s_PendingName;
            LoadSceneMode mode = s_PendingMode;
            AsyncOperation op = s_PendingOp;
            s_PendingName = null;
            s_PendingOp = null;
            DoLoad(name, mode);
            op?.Complete();
        }

        static void DoLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single) EngineLoop.DestroySceneObjects();
            s_Active = name;
            EngineLoop.Deferred(s_Builders[name]);
        }

        internal static void ResetState()
        {
            s_Active = null;
            s_PendingName = null;
            s_PendingOp = null;
        }
    }
}
