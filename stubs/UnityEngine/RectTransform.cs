// Stand-in for the Unity engine: RectTransform. Geometry as Unity defines it: the pivot sits at
// anchoredPosition from the anchor reference point (anchors lerped by pivot) inside the parent's rect;
// a RectTransform without RectTransform parent has the screen (0,0,width,height) as its parent rect.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchoredPosition = Vector2.zero;
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);

        RectTransform() { }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; hasChanged = true; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; hasChanged = true; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; hasChanged = true; } }
        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; hasChanged = true; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; hasChanged = true; } }

        public Vector2 offsetMin
        {
            get { return m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
            set
            {
                Vector2 change = value - (m_AnchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot));
                m_SizeDelta -= change;
                m_AnchoredPosition += Vector2.Scale(change, Vector2.one - m_Pivot);
                hasChanged = true;
            }
        }

        public Vector2 offsetMax
        {
            get { return m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
            set
            {
                Vector2 change = value - (m_AnchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot));
                m_SizeDelta += change;
                m_AnchoredPosition += Vector2.Scale(change, m_Pivot);
                hasChanged = true;
            }
        }

        /// <summary>The parent's rect in the parent's local space (the screen for a RectTransform without RectTransform parent).</summary>
        internal Rect ParentRect
        {
            get
            {
                if (m_Parent is RectTransform p) return p.rect;
                return new Rect(0f, 0f, Screen.width, Screen.height);
            }
        }

        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 size = Vector2.Scale(pr.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-Vector2.Scale(m_Pivot, size), size);
            }
        }

        Vector2 AnchorReference(Rect pr)
        {
            Vector2 a = new Vector2(
                m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x,
                m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y);
            return pr.min + Vector2.Scale(pr.size, a);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 p = AnchorReference(ParentRect) + m_AnchoredPosition;
            return new Vector3(p.x, p.y, m_LocalPosition.z);
        }

        internal override void SetLocalPosition(Vector3 v)
        {
            m_AnchoredPosition = new Vector2(v.x, v.y) - AnchorReference(ParentRect);
            m_LocalPosition = new Vector3(0f, 0f, v.z);
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetLocalCorners with an array that is null or has less than 4 elements.");
                return;
            }
            Rect r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
            fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
            fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
        }

        /// <summary>Corners in world (screen) space: bottom-left, top-left, top-right, bottom-right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            if (fourCornersArray == null || fourCornersArray.Length < 4)
            {
                Debug.LogError("Calling GetWorldCorners with an array that is null or has less than 4 elements.");
                return;
            }
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            int i = (int)axis;
            Vector2 sd = m_SizeDelta;
            sd[i] = size - ParentRect.size[i] * (m_AnchorMax[i] - m_AnchorMin[i]);
            sizeDelta = sd;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1f : 0f;
            Vector2 v = m_AnchorMin; v[axis] = anchor; m_AnchorMin = v;
            v = m_AnchorMax; v[axis] = anchor; m_AnchorMax = v;
            v = m_SizeDelta; v[axis] = size; m_SizeDelta = v;
            v = m_AnchoredPosition;
            v[axis] = end ? -inset - size * (1f - m_Pivot[axis]) : inset + size * m_Pivot[axis];
            m_AnchoredPosition = v;
            hasChanged = true;
        }
    }
}
