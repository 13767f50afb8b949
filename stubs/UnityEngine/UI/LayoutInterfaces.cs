// Stand-in for the Unity engine (UnityEngine.UI): the layout interfaces, LayoutElement and LayoutUtility.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
        int layoutPriority { get; }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    /// <summary>Controls its children's RectTransforms.</summary>
    public interface ILayoutGroup : ILayoutController { }

    /// <summary>Controls its own RectTransform (ContentSizeFitter).</summary>
    public interface ILayoutSelfController : ILayoutController { }

    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }

    /// <summary>Overrides the min / preferred / flexible sizes of its object (values below 0 are not set); priority 1.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] private bool m_IgnoreLayout = false;
        [SerializeField] private float m_MinWidth = -1;
        [SerializeField] private float m_MinHeight = -1;
        [SerializeField] private float m_PreferredWidth = -1;
        [SerializeField] private float m_PreferredHeight = -1;
        [SerializeField] private float m_FlexibleWidth = -1;
        [SerializeField] private float m_FlexibleHeight = -1;
        [SerializeField] private int m_LayoutPriority = 1;

        protected LayoutElement() { }

        /// <summary>
        /// These setters only store the value. Unity's LayoutElement setters also mark the layout
        /// for rebuild when the value changes.
        /// </summary>
        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
        public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
        public virtual float preferredHeight { get { return m_PreferredHeight; } set { m_PreferredHeight = value; } }
        public virtual float flexibleWidth { get { return m_FlexibleWidth; } set { m_FlexibleWidth = value; } }
        public virtual float flexibleHeight { get { return m_FlexibleHeight; } set { m_FlexibleHeight = value; } }
        public virtual int layoutPriority { get { return m_LayoutPriority; } set { m_LayoutPriority = value; } }
    }

    /// <summary>A rect's layout sizes from its enabled ILayoutElement components, as Unity combines them:
    /// the highest layoutPriority wins, equal priorities give the largest value, negative values are ignored.</summary>
    public static class LayoutUtility
    {
        public static float GetMinSize(RectTransform rect, int axis) { return axis == 0 ? GetMinWidth(rect) : GetMinHeight(rect); }
        public static float GetPreferredSize(RectTransform rect, int axis) { return axis == 0 ? GetPreferredWidth(rect) : GetPreferredHeight(rect); }
        public static float GetFlexibleSize(RectTransform rect, int axis) { return axis == 0 ? GetFlexibleWidth(rect) : GetFlexibleHeight(rect); }

        public static float GetMinWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.minWidth, 0); }
        public static float GetMinHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.minHeight, 0); }

        public static float GetPreferredWidth(RectTransform rect)
        {
            return Mathf.Max(GetLayoutProperty(rect, e => e.minWidth, 0), GetLayoutProperty(rect, e => e.preferredWidth, 0));
        }

        public static float GetPreferredHeight(RectTransform rect)
        {
            return Mathf.Max(GetLayoutProperty(rect, e => e.minHeight, 0), GetLayoutProperty(rect, e => e.preferredHeight, 0));
        }

        public static float GetFlexibleWidth(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleWidth, 0); }
        public static float GetFlexibleHeight(RectTransform rect) { return GetLayoutProperty(rect, e => e.flexibleHeight, 0); }

        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue)
        {
            ILayoutElement source;
            return GetLayoutProperty(rect, property, defaultValue, out source);
        }

        public static float GetLayoutProperty(RectTransform rect, Func<ILayoutElement, float> property, float defaultValue, out ILayoutElement source)
        {
            source = null;
            if (rect == null) return 0;
            float min = defaultValue;
            int maxPriority = int.MinValue;
            var components = new List<ILayoutElement>();
            rect.GetComponents(components);
            foreach (ILayoutElement layoutComp in components)
            {
                if (layoutComp is Behaviour b && !b.isActiveAndEnabled) continue;
                int priority = layoutComp.layoutPriority;
                if (priority < maxPriority) continue;
                float prop = property(layoutComp);
                if (prop < 0) continue;
                if (priority > maxPriority)
                {
                    min = prop;
                    maxPriority = priority;
                    source = layoutComp;
                }
                else if (prop > min)
                {
                    min = prop;
                    source = layoutComp;
                }
            }
            return min;
        }
    }
}
