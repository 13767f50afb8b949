// Stand-in for the Unity engine: UnityEngine.Object (name, Destroy, Instantiate, Find..., == null for destroyed objects).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        internal int m_InstanceId = ++s_NextInstanceId;
        internal bool m_Destroyed;       // really gone: compares == null
        internal bool m_DestroyPending;  // Destroy() called, happens at the end of the frame
        string m_Name;

        public virtual string name
        {
            // This stub returns the stored name even after the object is destroyed, where Unity
            // throws MissingReferenceException.
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>A copy of an asset object (material, mesh, texture...): fields shallow-copied, new identity.</summary>
        internal Object CloneAsset()
        {
            var o = (Object)MemberwiseClone();
            o.m_InstanceId = ++s_NextInstanceId;
            o.m_Destroyed = false;
            o.m_DestroyPending = false;
            return o;
        }

        public override string ToString() { return IsNull(this) ? "null" : (name + " (" + GetType().FullName + ")"); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return m_InstanceId; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        // ---- destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- instantiate ----

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, false, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, false, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Instantiate(original, null, false, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, false, position, rotation); }

        // ---- find ----

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }

        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in EngineLoop.FindObjects(type, includeInactive)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in EngineLoop.FindObjects(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return new List<Object>(EngineLoop.FindObjects(type, false)).ToArray();
        }
    }
}
