// Stand-in for the Unity engine: Object.Instantiate. Clones the hierarchy: new components (constructors run),
// all instance fields copied, references to objects inside the original hierarchy re-pointed at the clones
// (also inside lists / arrays and [Serializable] objects of the scripts, which are copied); delegates whose
// target is a cloned object are bound to the clone; other references are shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = null;
            EngineLoop.Deferred(() =>
            {
                clone = CloneObject(sourceGo, map);
                clone.name = sourceGo.name + "(Clone)";
                foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component src && !(src is Transform)) CopyFields(src, kv.Value, map);
                Transform t = clone.m_Transform, st = sourceGo.m_Transform;
                if (position.HasValue)
                {
                    t.Attach(parent, -1);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (parent != null && worldPositionStays)
                {
                    Vector3 wp = st.position; Quaternion wr = st.rotation; Vector3 ws = st.lossyScale;
                    t.Attach(parent, -1);
                    t.rotation = wr;
                    Vector3 ps = parent.lossyScale;
                    t.m_LocalScale = new Vector3(ps.x == 0 ? 0 : ws.x / ps.x, ps.y == 0 ? 0 : ws.y / ps.y, ps.z == 0 ? 0 : ws.z / ps.z);
                    t.position = wp;
                }
                else
                {
                    t.Attach(parent, -1);
                }
            });
            return original is GameObject ? clone : (Object)map[original];
        }

        static Object CloneAsset(Object original)
        {
            Object copy = original.CloneAsset();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneObject(GameObject src, Dictionary<object, object> map)
        {
            bool rect = src.m_Transform is RectTransform;
            var go = rect ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            Transform t = go.m_Transform, st = src.m_Transform;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            t.m_LocalPosition = st.m_LocalPosition;
            if (rect)
            {
                var r = (RectTransform)t; var sr = (RectTransform)st;
                r.m_AnchorMin = sr.m_AnchorMin; r.m_AnchorMax = sr.m_AnchorMax; r.m_Pivot = sr.m_Pivot;
                r.m_AnchoredPosition = sr.m_AnchoredPosition; r.m_SizeDelta = sr.m_SizeDelta;
            }
            foreach (Component c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = Component.Create(c.GetType(), go);
                go.m_Components.Add(nc);
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                map[c] = nc;
                EngineLoop.ComponentAdded(nc);
            }
            foreach (Transform child in st.m_Children.ToArray())
            {
                if (child.m_Destroyed) continue;
                GameObject cc = CloneObject(child.m_GameObject, map);
                cc.m_Transform.Attach(t, -1);
            }
            return go;
        }

        static FieldInfo[] Fields(Type t)
        {
            lock (s_Fields)
            {
                if (!s_Fields.TryGetValue(t, out FieldInfo[] fs))
                {
                    s_Fields[t] = fs = t.GetFields(Flags);
                }
                return fs;
            }
        }

        /// <summary>Script fields (and the stand-in components' own fields), not the engine bookkeeping of Object..MonoBehaviour.</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in Fields(t))
                {
                    // the engine's own per-instance bookkeeping (marked [NonSerialized] in this assembly) stays fresh
                    if (t.Assembly == typeof(Object).Assembly && f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    // Every field of the script classes is copied, including private and
                    // [NonSerialized] ones and types Unity cannot serialize. Unity's Instantiate
                    // carries over only serialized fields, so in Unity the other fields keep what
                    // the constructor and field initializers gave them.
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            Type type = v.GetType();
            if (type.IsValueType) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            if (v is Delegate d) return CopyDelegate(d, map);
            if (v is Array arr)
            {
                Array na = Array.CreateInstance(type.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), map), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                map[v] = nl;
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !type.IsArray)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // The copy is registered before its fields are filled. This keeps shared and
                // circular references shared in the clone. Unity copies a [Serializable] object by
                // value for each field that holds it, unless that field is marked
                // [SerializeReference].
                map[v] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in Fields(t))
                        f.SetValue(copy, CopyValue(f.GetValue(v), map));
                return copy;
            }
            // Dictionaries and other reference types not handled above end up shared between the
            // original and the clone. Unity does not serialize them, so there the clone's field
            // keeps whatever its initializer made.
            return v;
        }

        static Delegate CopyDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate np = part;
                if (part.Target != null && map.TryGetValue(part.Target, out object nt))
                    np = Delegate.CreateDelegate(part.GetType(), nt, part.Method);
                result = Delegate.Combine(result, np);
            }
            return result;
        }
    }
}
