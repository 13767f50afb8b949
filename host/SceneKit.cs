// Shared helpers of the scene builders: what the Unity editor gives a scene (objects, rect
// transforms, UI components, placeholder assets), written as plain calls.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class SceneKit
    {
        /// <summary>
        /// White at zero alpha: the Image is invisible yet still exists, so it can be a button's
        /// target graphic or carry a sprite.
        /// </summary>
        public static readonly Color Clear = new Color(1f, 1f, 1f, 0f);
        public static readonly Color Dark = new Color(0.1f, 0.1f, 0.15f, 1f);

        // ---- objects ----

        /// <summary>A plain (non-UI) object, optionally under a parent.</summary>
        public static GameObject Go(string name, Transform parent = null)
        {
            // Without a parent the object stays at the scene root.
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A UI object that fills its parent.</summary>
        public static RectTransform Ui(string name, Transform parent)
        {
            // Passing typeof(RectTransform) makes the object's transform a RectTransform, which
            // the cast on the next line depends on.
            var go = new GameObject(name, typeof(RectTransform));
            var rt = (RectTransform)go.transform;
            // worldPositionStays is false so the local values are kept, and Fill then overwrites
            // the placement anyway; a null parent leaves a root UI object, as Canvas uses.
            if (parent != null) rt.SetParent(parent, false);
            return rt.Fill();
        }

        /// <summary>
        /// These Add overloads let builder chains go on from a GameObject or from any of its
        /// components.
        /// </summary>
        public static T Add<T>(this GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The component goes onto the object that c sits on, not onto c.
        /// </summary>
        public static T Add<T>(this Component c) where T : Component
        {
            return c.gameObject.AddComponent<T>();
        }

        public static GameObject Inactive(this GameObject go)
        {
            // Returns the object so it can still be used in a chain after being switched off.
            go.SetActive(false);
            return go;
        }

        /// <summary>A root canvas (screen space overlay), sized to the screen.</summary>
        public static RectTransform Canvas(string name = "Canvas")
        {
            // A root object with no parent: Ui's Fill anchors are overwritten just below, since
            // there is no parent to fill.
            var rt = Ui(name, null);
            rt.gameObject.AddComponent<Canvas>();
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = Vector2.zero;
            rt.anchoredPosition = Vector2.zero;
            // The size is taken from Screen once, at build time; a later change of screen size is
            // not followed here.
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            return rt;
        }

        // ---- rect transform placement ----

        /// <summary>Fills the parent, inset by the given margins.</summary>
        public static RectTransform Fill(this RectTransform rt, float left = 0, float bottom = 0, float right = 0, float top = 0)
        {
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.pivot = new Vector2(0.5f, 0.5f);
            // offsetMin moves the lower-left corner in by left and bottom.
            rt.offsetMin = new Vector2(left, bottom);
            // offsetMax is negated so positive margins move the upper-right corner inward: Fill(0,
            // 0, 0, 160) leaves a 160-unit strip free at the top, as MenuPanel does for the top
            // bar.
            rt.offsetMax = new Vector2(-right, -top);
            return rt;
        }

        /// <summary>A fixed-size box anchored at a point of the parent (0..1), offset by pos, with the pivot at the anchor.</summary>
        public static RectTransform Box(this RectTransform rt, float ax, float ay, float x, float y, float w, float h)
        {
            rt.anchorMin = rt.anchorMax = new Vector2(ax, ay);
            // With the pivot on the anchor, (x, y) is the distance from that point of the parent
            // to the same point of the box: Box(1, 0, -30, 390, ...) puts the box's bottom-right
            // corner 30 left of and 390 above the parent's bottom-right corner.
            rt.pivot = new Vector2(ax, ay);
            rt.sizeDelta = new Vector2(w, h);
            rt.anchoredPosition = new Vector2(x, y);
            return rt;
        }

        /// <summary>A fixed-size box centred on the parent's centre plus (x, y).</summary>
        public static RectTransform Centered(this RectTransform rt, float x, float y, float w, float h)
        {
            // The anchor and pivot sit on the centre, so (x, y) is the offset between the two
            // centres; positive y moves the box up.
            rt.anchorMin = rt.anchorMax = new Vector2(0.5f, 0.5f);
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(w, h);
            rt.anchoredPosition = new Vector2(x, y);
            return rt;
        }

        /// <summary>A full-width band of the given height at the top (ay = 1) or bottom (ay = 0) of the parent.</summary>
        public static RectTransform Band(this RectTransform rt, float ay, float height, float y = 0)
        {
            rt.anchorMin = new Vector2(0, ay);
            rt.anchorMax = new Vector2(1, ay);
            rt.pivot = new Vector2(0.5f, ay);
            // With the anchors spanning 0 to 1 horizontally, a width delta of 0 means exactly the
            // parent's width; the height is absolute.
            rt.sizeDelta = new Vector2(0, height);
            // y is measured from the chosen edge, so at the top a negative y moves the band down,
            // as the multiplier's -170 does.
            rt.anchoredPosition = new Vector2(0, y);
            return rt;
        }

        public static RectTransform Size(this RectTransform rt, float w, float h)
        {
            // Only the size changes; anchors, pivot and position are left as they were.
            rt.sizeDelta = new Vector2(w, h);
            return rt;
        }

        // ---- UI components ----

        public static Image Image(this RectTransform rt, Color color, bool raycast = true, Sprite sprite = null)
        {
            var image = rt.gameObject.AddComponent<Image>();
            image.color = color;
            image.raycastTarget = raycast;
            // A null sprite leaves the Image's own sprite untouched.
            if (sprite != null) image.sprite = sprite;
            return image;
        }

        public static Text Text(this RectTransform rt, string text, int fontSize, TextAnchor alignment = TextAnchor.MiddleCenter, Color? color = null)
        {
            var t = rt.gameObject.AddComponent<Text>();
            t.text = text;
            t.fontSize = fontSize;
            t.alignment = alignment;
            // A missing colour means white.
            t.color = color ?? Color.white;
            // Labels never take raycasts, so a click on a button's text reaches the button beneath
            // it.
            t.raycastTarget = false;
            return t;
        }

        /// <summary>A child text filling its parent.</summary>
        public static Text Label(string name, Transform parent, string text, int fontSize, TextAnchor alignment = TextAnchor.MiddleCenter, Color? color = null)
        {
            return Ui(name, parent).Text(text, fontSize, alignment, color);
        }

        /// <summary>Makes rt a button: an Image (its target graphic) and a Button with the given listeners.</summary>
        public static T AsButton<T>(this RectTransform rt, Color color, params UnityAction[] onClick) where T : Button
        {
            // An Image already on the object, such as a flag's sprite, becomes the target graphic;
            // color is used only when a new Image has to be added.
            var image = rt.GetComponent<Image>() ?? rt.Image(color);
            var button = rt.gameObject.AddComponent<T>();
            button.targetGraphic = image;
            // The listeners run in the order given, so callers can put a state change before the
            // action that depends on it.
            foreach (var action in onClick) button.onClick.AddListener(action);
            return button;
        }

        public static Button AsButton(this RectTransform rt, Color color, params UnityAction[] onClick)
        {
            // Shorthand for a plain Button; the generic form lets a Button subclass be used
            // instead.
            return rt.AsButton<Button>(color, onClick);
        }

        /// <summary>A button object with a child "Text" label.</summary>
        public static Button Btn(string name, Transform parent, string label, int fontSize, params UnityAction[] onClick)
        {
            var rt = Ui(name, parent);
            // The light grey background is the button's new Image.
            var button = rt.AsButton(new Color(0.95f, 0.95f, 0.95f, 1f), onClick);
            // A null label leaves the button without a child "Text".
            if (label != null) Label("Text", rt, label, fontSize, TextAnchor.MiddleCenter, Color.black);
            return button;
        }

        public static T Layout<T>(this RectTransform rt, float spacing, int padding = 0, TextAnchor align = TextAnchor.UpperCenter) where T : HorizontalOrVerticalLayoutGroup
        {
            var group = rt.gameObject.AddComponent<T>();
            group.spacing = spacing;
            // The same padding goes on all four sides.
            group.padding = new RectOffset(padding, padding, padding, padding);
            group.childAlignment = align;
            // Force-expand is turned off in both directions so children keep their own sizes
            // instead of being stretched to fill the group.
            group.childForceExpandWidth = false;
            group.childForceExpandHeight = false;
            return group;
        }

        public static ContentSizeFitter Fitter(this RectTransform rt, bool horizontal, bool vertical)
        {
            var fitter = rt.gameObject.AddComponent<ContentSizeFitter>();
            // PreferredSize makes that axis follow the content's preferred size; Unconstrained
            // leaves the axis alone.
            fitter.horizontalFit = horizontal ? ContentSizeFitter.FitMode.PreferredSize : ContentSizeFitter.FitMode.Unconstrained;
            fitter.verticalFit = vertical ? ContentSizeFitter.FitMode.PreferredSize : ContentSizeFitter.FitMode.Unconstrained;
            return fitter;
        }

        /// <summary>
        /// The defaults of -1 leave that LayoutElement value unset, so only the sizes named by the
        /// caller take effect.
        /// </summary>
        public static LayoutElement Element(this RectTransform rt, float minWidth = -1, float minHeight = -1, float preferredWidth = -1, float preferredHeight = -1)
        {
            var e = rt.gameObject.AddComponent<LayoutElement>();
            e.minWidth = minWidth;
            e.minHeight = minHeight;
            e.preferredWidth = preferredWidth;
            e.preferredHeight = preferredHeight;
            return e;
        }

        /// <summary>A scroll view: the object (viewport, masked) and its content.</summary>
        public static T Scroll<T>(this RectTransform rt, RectTransform content, bool horizontal, bool vertical) where T : ScrollRect
        {
            var scroll = rt.gameObject.AddComponent<T>();
            scroll.content = content;
            // The object itself serves as the viewport, so it is also the area the content scrolls
            // inside.
            scroll.viewport = rt;
            scroll.horizontal = horizontal;
            scroll.vertical = vertical;
            return scroll;
        }

        // ---- placeholder assets (blank; there is no renderer or sound device) ----

        public static Sprite Sprite(string name)
        {
            // Placeholder assets carry only a name and, for a clip, a length; nothing is drawn or
            // played from them.
            return new Sprite(name);
        }

        public static Material Material(string name, Color color)
        {
            var material = new Material(name);
            material.color = color;
            return material;
        }

        public static AudioClip Clip(string name, float seconds)
        {
            return new AudioClip(name, seconds);
        }
    }
}
