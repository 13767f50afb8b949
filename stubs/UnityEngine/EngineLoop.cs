// Stand-in for the Unity engine: the player loop. Host-facing (what the Unity player does): Reset, Frame, Run,
// CreatePrefab, SceneRoots, Pause. Lifecycle order as Unity: constructor at AddComponent; Awake + OnEnable when
// on an active object (deferred while a scene is built); Start before the first Update; Update; coroutines;
// LateUpdate; layout; render (OnPostRender on camera objects); OnGUI; end-of-frame coroutines; Destroy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();        // all live objects, creation order
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>(); // all live scripts, creation order
        static readonly List<Component> s_Simulated = new List<Component>();          // Rigidbody2D, Camera
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static int s_DeferDepth;

        /// <summary>True while a frame runs (false while the host feeds events between frames).</summary>
        internal static bool InFrame;

        /// <summary>Root objects of the loaded scene(s) (not prefabs), in order.</summary>
        public static IEnumerable<GameObject> SceneRoots
        {
            get
            {
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsAssetRoot) yield return go;
            }
        }

        /// <summary>An asset object (not in the scene): no lifecycle, not found by Find. Children parented under it are assets too.</summary>
        public static GameObject CreatePrefab(string name)
        {
            s_DeferDepth++;
            try
            {
                var go = new GameObject(name);
                go.m_IsAssetRoot = true;
                return go;
            }
            finally { s_DeferDepth--; }
        }

        /// <summary>Destroys every object without callbacks and clears the engine's state (time, input, loads, screen size).
        /// Registered scene builders stay.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            foreach (MonoBehaviour mb in s_Behaviours) mb.m_Coroutines.Clear();
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Simulated.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_DeferDepth = 0;
            InFrame = false;
            Time.ResetState();
            Input.ResetState();
            Screen.ResetState();
            SceneManagement.SceneManager.ResetState();
            Application.ResetState();
            PlayerPrefs.ResetState();
            GUILayout.ResetState();
            UnityEngine.EventSystems.PointerInput.ResetState();
        }

        /// <summary>One frame: scene load, Start, physics, Update, coroutines, LateUpdate, layout, render, OnGUI,
        /// end-of-frame coroutines, Destroy, input flags cleared.</summary>
        public static void Frame(float deltaTime = 1f / 30f)
        {
            InFrame = true;
            // Time moves by exactly the deltaTime passed in, not by the wall clock as in Unity, so
            // the same calls give the same timings every run.
            Time.Advance(deltaTime);
            SceneManagement.SceneManager.ProcessPendingLoad();
            RunStarts();
            // Rigidbody2D bodies step once per frame by the frame's own deltaTime; Unity steps
            // physics on a fixed timestep, zero or more times per frame, independent of the
            // frame's length.
            foreach (Component c in s_Simulated.ToArray())
                if (!c.m_Destroyed && c is Rigidbody2D rb) rb.Simulate(Time.deltaTime);
            CallAll("Update");
            RunCoroutines(false);
            CallAll("LateUpdate");
            UnityEngine.UI.LayoutRebuilder.RunLayoutPass();
            CheckRectDimensions();
            Render();
            GUILayout.BeginFrame();
            // OnGUI is called once per frame here; Unity calls it several times per frame, one
            // call per GUI event such as the layout pass and the repaint.
            CallAll("OnGUI");
            GUILayout.EndFrame();
            RunCoroutines(true);
            ProcessDestroys();
            Input.EndFrame();
            InFrame = false;
        }

        /// <summary>Frames of deltaTime until the given simulated time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            double elapsed = 0;
            while (elapsed < seconds - 1e-5)
            {
                Frame(deltaTime);
                elapsed += deltaTime;
            }
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause(bool) on every script.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_Awoken || mb.m_GameObject.IsAsset || !mb.m_GameObject.activeInHierarchy) continue;
                foreach (var m in Messaging.Find(mb.GetType(), "OnApplicationPause"))
                    if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(bool)) { Messaging.Call(m, mb, new object[] { paused }); break; }
            }
        }

        // ---------------------------------------------------------------- registry

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
                Reconcile(mb);
            }
            else if (c is Rigidbody2D || c is Camera) s_Simulated.Add(c);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.IsAsset) yield return go;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static void AddCoroutine(Coroutine co) { s_Coroutines.Add(co); }

        // ---------------------------------------------------------------- lifecycle

        /// <summary>Runs the action with lifecycle deferred, then Awake/OnEnable for every script now on an active object.</summary>
        internal static void Deferred(Action build)
        {
            s_DeferDepth++;
            try
            {
                build();
            }
            finally
            {
                s_DeferDepth--;
            }
            if (s_DeferDepth == 0) ReconcileAll();
        }

        internal static void ReconcileAll()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray()) Reconcile(mb);
        }

        /// <summary>Brings a script's Awake / OnEnable / OnDisable state in line with its object's active state.</summary>
        internal static void Reconcile(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || s_DeferDepth > 0 || mb.m_Destroyed) return;
            GameObject go = mb.m_GameObject;
            if (go == null || go.m_Destroyed || go.IsAsset) return;
            bool active = go.activeInHierarchy;
            if (!active && mb.m_Coroutines.Count > 0) mb.StopAllCoroutines();
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messaging.CallLifecycle(mb, "Awake");
                if (mb.m_Destroyed || go.m_Destroyed) return;
                active = go.activeInHierarchy;
            }
            bool should = active && mb.m_Enabled && mb.m_Awoken;
            if (should == mb.m_EnableCalled) return;
            mb.m_EnableCalled = should;
            Messaging.CallLifecycle(mb, should ? "OnEnable" : "OnDisable");
        }

        /// <summary>After an active-state or parent change: every script in the subtree reconciled (parents first).</summary>
        internal static void RefreshHierarchy(Transform t)
        {
            if (s_DeferDepth > 0 || t == null) return;
            foreach (Component c in t.m_GameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb) Reconcile(mb);
            foreach (Transform child in t.m_Children.ToArray()) RefreshHierarchy(child);
        }

        /// <summary>OnTransformParentChanged on the enabled scripts of the moved object and its children.</summary>
        internal static void NotifyParentChanged(Transform t)
        {
            if (s_DeferDepth > 0) return;
            foreach (Component c in t.m_GameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_EnableCalled && !mb.m_Destroyed) Messaging.CallLifecycle(mb, "OnTransformParentChanged");
            foreach (Transform child in t.m_Children.ToArray()) NotifyParentChanged(child);
        }

        static void RunStarts()
        {
            for (int round = 0; round < 10; round++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Started || !mb.m_EnableCalled || mb.m_Destroyed) continue;
                    mb.m_Started = true;
                    any = true;
                    object r = Messaging.CallLifecycle(mb, "Start");
                    if (r is IEnumerator e && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) mb.StartCoroutine(e);
                }
                if (!any) return;
            }
        }

        static void CallAll(string method)
        {
            // Scripts are called in the order they were created; Unity orders them by the
            // project's script execution order, and among scripts with the same order no sequence
            // is guaranteed.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started || !mb.m_EnableCalled || mb.m_Destroyed) continue;
                var m = Messaging.FindNoArgs(mb.GetType(), method);
                if (m != null) Messaging.Call(m, mb, null);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (endOfFrame)
                {
                    if (!co.m_WaitEndOfFrame) continue;
                    co.m_WaitEndOfFrame = false;
                    co.Step();
                }
                else if (co.Ready) co.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void CheckRectDimensions()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_EnableCalled || mb.m_Destroyed || !(mb.m_GameObject.m_Transform is RectTransform rt)) continue;
                var m = Messaging.FindNoArgs(mb.GetType(), "OnRectTransformDimensionsChange");
                if (m == null) continue;
                // as Unity: any change of the rect (its size, or its place when the pivot moves)
                Rect rect = rt.rect;
                if (rect == mb.m_LastRect) continue;
                mb.m_LastRect = rect;
                Messaging.Call(m, mb, null);
            }
        }

        static void Render()
        {
            // Cameras render in the order they were added; Unity renders them by their depth
            // value, lowest first.
            foreach (Component c in s_Simulated.ToArray())
            {
                if (!(c is Camera cam) || cam.m_Destroyed || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
                cam.RenderFrame();
            }
        }

        /// <summary>OnPreRender / OnPostRender on the camera object's scripts (Camera.Render and the frame's render step).</summary>
        internal static void CallRenderCallbacks(Camera cam, string method)
        {
            foreach (Component c in cam.m_GameObject.m_Components.ToArray())
                if (c is MonoBehaviour mb && mb.m_EnableCalled && !mb.m_Destroyed)
                    Messaging.CallLifecycle(mb, method);
        }

        /// <summary>OnApplicationQuit on every script, then every scene object is destroyed (OnDisable / OnDestroy).</summary>
        internal static void Quit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Awoken && !mb.m_Destroyed && !mb.m_GameObject.IsAsset && mb.m_GameObject.activeInHierarchy) Messaging.CallLifecycle(mb, "OnApplicationQuit");
            foreach (GameObject go in new List<GameObject>(SceneRoots)) DestroyNow(go, true);
        }

        // ---------------------------------------------------------------- destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj.m_DestroyPending) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (delay <= 0f) obj.m_DestroyPending = true;
            s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = new List<Object>();
                for (int i = 0; i < s_PendingDestroy.Count; i++)
                {
                    if (s_PendingDestroy[i].Value <= Time.time + 1e-5f)
                    {
                        due.Add(s_PendingDestroy[i].Key);
                        s_PendingDestroy.RemoveAt(i--);
                    }
                }
                if (due.Count == 0) return;
                foreach (Object o in due) DestroyNow(o, true);
            }
        }

        /// <summary>Destroys at once: OnDisable + OnDestroy (when callbacks), then the object compares == null.</summary>
        internal static void DestroyNow(Object obj, bool callbacks)
        {
            if (obj.m_Destroyed) return;
            obj.m_DestroyPending = true;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go.m_Transform, all);
                if (callbacks)
                {
                    foreach (GameObject g in all)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb && mb.m_EnableCalled && !mb.m_Destroyed)
                            {
                                mb.m_EnableCalled = false;
                                Messaging.CallLifecycle(mb, "OnDisable");
                            }
                    foreach (GameObject g in all)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                                Messaging.CallLifecycle(mb, "OnDestroy");
                }
                go.m_Transform.Attach(null, -1);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components) Forget(c);
                    g.m_Destroyed = true;
                    s_Objects.Remove(g);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) return;
                if (callbacks && comp is MonoBehaviour mb)
                {
                    if (mb.m_EnableCalled)
                    {
                        mb.m_EnableCalled = false;
                        Messaging.CallLifecycle(mb, "OnDisable");
                    }
                    if (mb.m_Awoken) Messaging.CallLifecycle(mb, "OnDestroy");
                }
                comp.m_GameObject?.m_Components.Remove(comp);
                Forget(comp);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                s_Behaviours.Remove(mb);
            }
            else s_Simulated.Remove(c);
            c.m_DestroyPending = true;
            c.m_Destroyed = true;
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children) Collect(c, into);
        }

        /// <summary>Scene change: every scene object that is not DontDestroyOnLoad is destroyed with callbacks.</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in new List<GameObject>(SceneRoots))
                if (!go.m_DontDestroyOnLoad) DestroyNow(go, true);
        }
    }
}
