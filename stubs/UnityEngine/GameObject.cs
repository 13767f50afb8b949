// Stand-in for the Unity engine: GameObject (components, active state, Find, SendMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Scene objects for the engine loop: a GameObject keeps its components in a list with its
    /// Transform first, registers itself with EngineLoop when built, and answers component lookups,
    /// Find and SendMessage by walking that list and the Transform parent and child links.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAssetRoot;          // EngineLoop.CreatePrefab: this hierarchy is an asset, not in the scene
        internal bool m_DontDestroyOnLoad;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Type.EmptyTypes) { }

        public GameObject(string name, params Type[] components)
        {
            base.name = name;
            bool rect = false;
            if (components != null)
                foreach (Type t in components) if (t == typeof(RectTransform)) rect = true;
            m_Transform = (Transform)Component.Create(rect ? typeof(RectTransform) : typeof(Transform), this);
            m_Components.Add(m_Transform);
            EngineLoop.Register(this);
            if (components != null)
                foreach (Type t in components)
                    if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored as the layer here, unlike Unity, which accepts only 0 to 31 and logs
        /// an error for other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is stored as the tag here and null becomes Untagged, unlike Unity, which
        /// raises an error when a tag not defined in the Tag Manager is set.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        /// <summary>Asset (prefab) objects get no lifecycle calls and are not found by Find.</summary>
        internal bool IsAsset
        {
            get
            {
                Transform t = m_Transform;
                while (t.m_Parent != null) t = t.m_Parent;
                return t.m_GameObject.m_IsAssetRoot;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            EngineLoop.RefreshHierarchy(m_Transform);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform))
                {
                    var rt = (RectTransform)Component.Create(typeof(RectTransform), this);
                    rt.TakeOver(m_Transform);
                    m_Components[m_Components.IndexOf(m_Transform)] = rt;
                    m_Transform = rt;
                    return rt;
                }
                return m_Transform;
            }
            foreach (var attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                var rc = (RequireComponent)attr;
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            }
            Component c = Component.Create(componentType, this);
            m_Components.Add(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { var l = new List<T>(); CollectSelf(typeof(T), l); return l.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); CollectSelf(typeof(T), results); }
        public Component[] GetComponents(Type type) { var l = new List<Component>(); CollectSelf(type, l); return l.ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = new List<Component>();
            CollectChildren(m_Transform, type, includeInactive, l, true);
            return l.Count > 0 ? l[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            CollectChildren(m_Transform, typeof(T), includeInactive, l, false);
            return l.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            CollectChildren(m_Transform, typeof(T), includeInactive, result, false);
        }

        public void GetComponentsInChildren<T>(List<T> result) { GetComponentsInChildren(false, result); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var l = new List<Component>();
            CollectChildren(m_Transform, type, includeInactive, l, false);
            return l.ToArray();
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        internal void CollectSelf<T>(Type type, List<T> into)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) into.Add((T)(object)c);
        }

        static bool CollectChildren<T>(Transform t, Type type, bool includeInactive, List<T> into, bool firstOnly)
        {
            if (!includeInactive && !t.m_GameObject.activeInHierarchy) return false;
            t.m_GameObject.CollectSelf(type, into);
            if (firstOnly && into.Count > 0) return true;
            foreach (Transform c in t.m_Children.ToArray())
                if (CollectChildren(c, type, includeInactive, into, firstOnly) && firstOnly) return true;
            return false;
        }

        // ---- find ----

        /// <summary>Active scene object by name, or by path "a/b/c" (a leading '/' means a root object).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (go.name != first || !go.activeInHierarchy) continue;
                if (rooted && go.m_Transform.m_Parent != null) continue;
                if (slash < 0) return go;
                Transform found = go.m_Transform.Find(path.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }


        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messaging.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
        public UnityException(string message, Exception innerException) : base(message, innerException) { }
    }
}
