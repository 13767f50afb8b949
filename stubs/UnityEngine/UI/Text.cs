// Stand-in for the Unity engine (UnityEngine.UI): Text. No glyphs are rendered; the preferred size comes from
// the text: width = longest line's characters * fontSize * 0.5, height = lines * fontSize * 1.2 (lineSpacing
// scales the gaps), lines wrapped at the rect's width when horizontalOverflow is Wrap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
}

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        public const float CharWidthFactor = 0.5f;
        public const float LineHeightFactor = 1.2f;

        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;

        protected Text() { }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_Text == v) return;
                m_Text = v;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>
        /// Unity's Text marks its vertices dirty here as well as its layout. This stub marks only
        /// the layout.
        /// </summary>
        public int fontSize { get { return m_FontSize; } set { if (m_FontSize == value) return; m_FontSize = value; SetLayoutDirty(); } }
        public float lineSpacing { get { return m_LineSpacing; } set { if (m_LineSpacing == value) return; m_LineSpacing = value; SetLayoutDirty(); } }
        /// <summary>
        /// Unity's Text marks vertices and layout dirty when the alignment changes. This stub only
        /// stores the value.
        /// </summary>
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; SetLayoutDirty(); } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return 0; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return 0; } }

        /// <summary>Unwrapped width: the longest line's characters * fontSize * 0.5.</summary>
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n')) longest = Math.Max(longest, line.TrimEnd('\r').Length);
                return longest * m_FontSize * CharWidthFactor;
            }
        }

        /// <summary>Lines (wrapped at the current rect width when Wrap) * fontSize * 1.2, gaps scaled by lineSpacing.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float width = m_HorizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = CountLines(width);
                return m_FontSize * LineHeightFactor * (1 + (lines - 1) * m_LineSpacing);
            }
        }

        /// <summary>Number of lines the text takes at the given width (0 or less: no wrapping).</summary>
        int CountLines(float width)
        {
            string[] paragraphs = m_Text.Split('\n');
            float charWidth = m_FontSize * CharWidthFactor;
            if (width <= 0f || charWidth <= 0f) return paragraphs.Length;
            int maxChars = Math.Max(1, (int)Math.Floor(width / charWidth + 1e-4));
            int lines = 0;
            foreach (string p in paragraphs)
            {
                int lineLength = 0;
                lines++;
                foreach (string word in p.TrimEnd('\r').Split(' '))
                {
                    int needed = lineLength == 0 ? word.Length : lineLength + 1 + word.Length;
                    if (needed <= maxChars) { lineLength = needed; continue; }
                    if (lineLength > 0) lines++;
                    int len = word.Length;
                    while (len > maxChars) { lines++; len -= maxChars; }
                    lineLength = len;
                }
            }
            return lines;
        }
    }
}
