// Stand-in for the Unity engine: finds and calls script methods by name (lifecycle messages, SendMessage),
// private ones included, on the script's type hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messaging
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>Methods named so on the type (most derived declaration first), stopping at the engine's MonoBehaviour.</summary>
        internal static MethodInfo[] Find(Type type, string name)
        {
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => SameSignature(x, m)))
                            list.Add(m);
                found = list.ToArray();
                s_Cache[(type, name)] = found;
                return found;
            }
        }

        static bool SameSignature(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
            if (pa.Length != pb.Length) return false;
            for (int i = 0; i < pa.Length; i++) if (pa[i].ParameterType != pb[i].ParameterType) return false;
            return true;
        }

        internal static MethodInfo FindNoArgs(Type type, string name)
        {
            foreach (MethodInfo m in Find(type, name)) if (m.GetParameters().Length == 0) return m;
            return null;
        }

        /// <summary>Calls a lifecycle method without arguments if the script has one; exceptions are logged as Unity does.</summary>
        internal static object CallLifecycle(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindNoArgs(mb.GetType(), name);
            if (m == null) return null;
            return Call(m, mb, null);
        }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Calls the method by name with one optional argument; found = a receiver existed.</summary>
        internal static object Invoke(MonoBehaviour mb, string name, object value, out bool found)
        {
            found = false;
            MethodInfo best = null;
            object[] args = null;
            foreach (MethodInfo m in Find(mb.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1)
                {
                    if (!TryConvert(value, ps[0].ParameterType, out object arg)) continue;
                    if (best == null || value != null) { best = m; args = new[] { arg }; }
                }
                else if (best == null || value == null)
                {
                    best = m; args = null;
                }
            }
            if (best == null) return null;
            found = true;
            return Call(best, mb, args);
        }

        static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null) return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            if (type.IsInstanceOfType(value)) return true;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type) && !type.IsEnum)
            {
                try { result = Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture); return true; }
                catch (Exception) { return false; }
            }
            return false;
        }

        /// <summary>SendMessage: every script on the active object with the method gets it (disabled scripts too).</summary>
        internal static bool Send(GameObject go, string name, object value)
        {
            if (Object.IsNull(go) || !go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    // A method that returns IEnumerator runs as a coroutine, as in Unity.
                    if (Invoke(mb, name, value, out bool found) is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                    any |= found;
                }
            }
            return any;
        }
    }
}
