// Stand-in for the Unity engine: Component, Behaviour.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Component : Object
    {
        [ThreadStatic] static GameObject s_PendingOwner;

        internal GameObject m_GameObject;

        /// <summary>
        /// Constructed with new instead of through Create, the component gets a null gameObject and
        /// nothing is logged; Unity logs a warning when a MonoBehaviour is created with the new
        /// keyword.
        /// </summary>
        public Component()
        {
            m_GameObject = s_PendingOwner;
            s_PendingOwner = null;
        }

        /// <summary>Constructs a component of the type for the object: the constructor runs with gameObject already set.</summary>
        internal static Component Create(Type type, GameObject owner)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent asking for invalid type " + type.FullName);
            GameObject previous = s_PendingOwner;
            s_PendingOwner = owner;
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            finally
            {
                s_PendingOwner = previous;
            }
            c.m_GameObject = owner;
            return c;
        }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.m_Transform; } }

        public override string name
        {
            get { return m_GameObject == null ? base.name : m_GameObject.name; }
            set { if (m_GameObject == null) base.name = value; else m_GameObject.name = value; }
        }

        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents(results); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_GameObject.GetComponentsInChildren(includeInactive, result); }
        public void GetComponentsInChildren<T>(List<T> result) { m_GameObject.GetComponentsInChildren(result); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public T GetComponentInParent<T>(bool includeInactive) { return m_GameObject.GetComponentInParent<T>(includeInactive); }
        public Component GetComponentInParent(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInParent(type, includeInactive); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_Awoken;        // Awake called (or not needed)
        internal bool m_EnableCalled;  // OnEnable called and OnDisable not since

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject != null) EngineLoop.Reconcile(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }
}
