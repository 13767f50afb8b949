// Stand-in for the Unity engine (UnityEngine.UI): the layout pass (LayoutRebuilder). EngineLoop.Frame runs it
// after LateUpdate (and PointerInput after each pointer event). It is a plain full pass each time: root Screen
// Space canvases are sized to the screen; then every layout root (a RectTransform with an enabled layout
// controller whose parent has no enabled layout group), in hierarchy order, is rebuilt as Unity's
// LayoutRebuilder does: sizes bottom-up (CalculateLayoutInputHorizontal), positions top-down
// (ContentSizeFitter first, then SetLayoutHorizontal), then the same for the vertical axis.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public static partial class LayoutRebuilder
    {
        static partial void RunLayoutPassImpl()
        {
            var roots = new List<RectTransform>();
            foreach (GameObject go in EngineLoop.SceneRoots)
            {
                FitRootCanvases(go.transform);
                CollectLayoutRoots(go.transform, false, roots);
            }
            foreach (RectTransform root in roots) Rebuild(root);
        }

        /// <summary>The stand-in lays out every frame, so a rebuild request needs no bookkeeping.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect) { }

        static void FitRootCanvases(Transform t)
        {
            if (!t.gameObject.activeSelf) return;
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && canvas.enabled && t is RectTransform rt)
            {
                if (canvas.renderMode != RenderMode.WorldSpace)
                {
                    float s = canvas.scaleFactor;
                    Vector2 half = new Vector2(0.5f, 0.5f);
                    Vector2 size = new Vector2(Screen.width / s, Screen.height / s);
                    if (rt.anchorMin != half) rt.anchorMin = half;
                    if (rt.anchorMax != half) rt.anchorMax = half;
                    if (rt.pivot != half) rt.pivot = half;
                    if (rt.sizeDelta != size) rt.sizeDelta = size;
                    if (rt.localScale != new Vector3(s, s, s)) rt.localScale = new Vector3(s, s, s);
                    if (rt.localRotation != Quaternion.identity) rt.localRotation = Quaternion.identity;
                    Vector3 center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
                    if (rt.position != center) rt.position = center;
                }
                return;   // canvases below this one are not root canvases
            }
            for (int i = 0; i < t.childCount; i++) FitRootCanvases(t.GetChild(i));
        }

        static void CollectLayoutRoots(Transform t, bool parentHasGroup, List<RectTransform> roots)
        {
            if (!t.gameObject.activeSelf) return;
            if (t is RectTransform rt && !parentHasGroup && Has<ILayoutController>(rt)) roots.Add(rt);
            bool hasGroup = Has<ILayoutGroup>(t);
            for (int i = 0; i < t.childCount; i++) CollectLayoutRoots(t.GetChild(i), hasGroup, roots);
        }

        static void Rebuild(RectTransform root)
        {
            try
            {
                Calculate(root, e => e.CalculateLayoutInputHorizontal());
                Control(root, c => c.SetLayoutHorizontal());
                Calculate(root, e => e.CalculateLayoutInputVertical());
                Control(root, c => c.SetLayoutVertical());
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Bottom-up: children first, then this rect's layout elements.</summary>
        static void Calculate(RectTransform rect, Action<ILayoutElement> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            List<ILayoutElement> elements = Enabled<ILayoutElement>(rect);
            if (elements.Count == 0 && !Has<ILayoutGroup>(rect)) return;
            for (int i = 0; i < rect.childCount; i++) Calculate(rect.GetChild(i) as RectTransform, action);
            foreach (ILayoutElement e in elements) action(e);
        }

        /// <summary>Top-down: this rect's self controllers, then its other controllers, then the children.</summary>
        static void Control(RectTransform rect, Action<ILayoutController> action)
        {
            if (rect == null || !rect.gameObject.activeInHierarchy) return;
            List<ILayoutController> controllers = Enabled<ILayoutController>(rect);
            if (controllers.Count == 0) return;
            foreach (ILayoutController c in controllers) if (c is ILayoutSelfController) action(c);
            foreach (ILayoutController c in controllers) if (!(c is ILayoutSelfController)) action(c);
            for (int i = 0; i < rect.childCount; i++) Control(rect.GetChild(i) as RectTransform, action);
        }

        static List<T> Enabled<T>(Component c)
        {
            var list = new List<T>();
            c.GetComponents(list);
            list.RemoveAll(x => x is Behaviour b && !b.isActiveAndEnabled);
            return list;
        }

        static bool Has<T>(Component c) { return c != null && Enabled<T>(c).Count > 0; }
    }
}
