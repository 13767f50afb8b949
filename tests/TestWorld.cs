// Shared fixture: a fresh "device" per test (temp persistent/data folders, a fresh engine through
// HostSession); Relaunch starts the app again on the same device; Dispose clears the engine and
// deletes the folders.
using System;
using System.IO;
using Host;
using UnityEngine;

namespace Tests
{
    public sealed class TestWorld : IDisposable
    {
        public string Root { get; }
        public string PersistentPath { get; }
        public string DataPath { get; }
        public HostSession Session { get; private set; }

        /// <param name="lang">PlayerPrefs "lang" as the language choice stores it ("dutch", "german"), or null for a first launch.</param>
        public TestWorld(string lang = "dutch")
        {
            Root = Path.Combine(Path.GetTempPath(), "gametests_" + Guid.NewGuid().ToString("N"));
            PersistentPath = Path.Combine(Root, "persistent");
            DataPath = Path.Combine(Root, "data");
            Directory.CreateDirectory(PersistentPath);
            Directory.CreateDirectory(DataPath);
            Relaunch();
            if (lang != null) PlayerPrefs.SetString("lang", lang);
        }

        /// <summary>A new start of the app on the same device: fresh engine and game singletons, saved files kept.
        /// Load a scene afterwards.</summary>
        public void Relaunch()
        {
            Session = new HostSession(PersistentPath, DataPath, Path.Combine(DataPath, "StreamingAssets"));
        }

        /// <summary>Loads a scene (default: the main scene) and returns the host's report (errors and exceptions included).</summary>
        public string Load(string scene = null)
        {
            return Session.Load(scene ?? Scenes.MainGame);
        }

        /// <summary>A component on the active scene object with this name or path (null if none).</summary>
        public T Get<T>(string name) where T : Component
        {
            GameObject go = Session.Find(name);
            return go == null ? null : go.GetComponent<T>();
        }

        /// <summary>A path under the persistent data folder, e.g. File("logs/UserStats.json").</summary>
        public string File(string relativePath)
        {
            return Path.Combine(PersistentPath, relativePath);
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
