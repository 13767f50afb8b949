// Stand-in for the Unity engine: Transform (hierarchy and 3D position / rotation / scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = Vector3.zero;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        protected Transform() { }

        public bool hasChanged { get; set; }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == m_Parent) return;
            for (Transform t = newParent; t != null; t = t.m_Parent)
                if (t == this) { Debug.LogError("Cannot make a transform a child of itself or of its children"); return; }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            Attach(newParent, -1);
            if (worldPositionStays)
            {
                localRotation = newParent == null ? wr : Quaternion.Inverse(newParent.rotation) * wr;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                position = wp;
            }
            hasChanged = true;
            EngineLoop.RefreshHierarchy(this);
            EngineLoop.NotifyParentChanged(this);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        /// <summary>Moves this transform into the parent's child list (no position changes, no lifecycle).</summary>
        internal void Attach(Transform newParent, int index)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = newParent;
            if (newParent != null)
            {
                if (index < 0 || index > newParent.m_Children.Count) newParent.m_Children.Add(this);
                else newParent.m_Children.Insert(index, this);
            }
        }

        /// <summary>Child by name, or by path "a/b" (inactive children included).</summary>
        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                if (part == "..") next = current.m_Parent;
                else foreach (Transform c in current.m_Children) if (c.name == part && !c.m_Destroyed) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        /// <summary>
        /// Enumerates a copy of the child list, so children reparented or added inside a foreach do
        /// not change what it visits; Unity's enumerator reads the live child list by index on each
        /// step.
        /// </summary>
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        // ---- local values ----

        internal virtual Vector3 GetLocalPosition() { return m_LocalPosition; }
        internal virtual void SetLocalPosition(Vector3 v) { m_LocalPosition = v; }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value.Normalized(); hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; hasChanged = true; }
        }

        // ---- world values ----

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + localPosition;
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            v = Quaternion.Inverse(m_LocalRotation) * (v - localPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        // ---- movement ----

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position += translation;
            else position += TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotation = m_LocalRotation * q;
            else rotation = q * rotation;
        }

        /// <summary>Copies local values from the transform this one replaces (AddComponent&lt;RectTransform&gt;).</summary>
        internal void TakeOver(Transform old)
        {
            m_LocalRotation = old.m_LocalRotation;
            m_LocalScale = old.m_LocalScale;
            Transform p = old.m_Parent;
            if (p != null)
            {
                int i = p.m_Children.IndexOf(old);
                p.m_Children[i] = this;
                m_Parent = p;
            }
            foreach (Transform c in old.m_Children) { c.m_Parent = this; m_Children.Add(c); }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            SetLocalPosition(old.m_LocalPosition);
        }
    }
}
