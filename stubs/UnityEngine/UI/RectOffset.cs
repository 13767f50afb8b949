// Stand-in for the Unity engine: RectOffset, TextAnchor (namespace UnityEngine, as in Unity; kept with the UI files).
using System;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
        MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
        LowerLeft = 6, LowerCenter = 7, LowerRight = 8
    }

    /// <summary>Insets (padding) of a layout group: left, right, top, bottom.</summary>
    [Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Left;
        [SerializeField] int m_Right;
        [SerializeField] int m_Top;
        [SerializeField] int m_Bottom;

        public RectOffset() { }

        public RectOffset(int left, int right, int top, int bottom)
        {
            m_Left = left; m_Right = right; m_Top = top; m_Bottom = bottom;
        }

        public int left { get { return m_Left; } set { m_Left = value; } }
        public int right { get { return m_Right; } set { m_Right = value; } }
        public int top { get { return m_Top; } set { m_Top = value; } }
        public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
        public int horizontal { get { return m_Left + m_Right; } }
        public int vertical { get { return m_Top + m_Bottom; } }

        public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", m_Left, m_Right, m_Top, m_Bottom); }
    }
}
