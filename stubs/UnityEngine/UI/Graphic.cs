// Stand-in for the Unity engine (UnityEngine.UI): Graphic, MaskableGraphic, Image; and CanvasRenderer (namespace UnityEngine).
// Nothing is drawn: a Graphic keeps its colour, raycastTarget and sprite; the renderer colour holds tints and cross-fades.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>Per-graphic render state: the tint / alpha that Selectable transitions and cross-fades set.</summary>
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;

        CanvasRenderer() { }

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    [DisallowMultipleComponent]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] protected Material m_Material;

        protected Graphic() { }

        public virtual Color color
        {
            get { return m_Color; }
            set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
        }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        /// <summary>The material set for this graphic (shared with others that use it; null: the default UI material).</summary>
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                var cr = GetComponent<CanvasRenderer>();
                if (cr == null && gameObject != null) cr = gameObject.AddComponent<CanvasRenderer>();
                return cr;
            }
        }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); }
        public virtual void SetLayoutDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }
        public virtual void SetVerticesDirty() { }

        /// <summary>Tints the renderer colour (applied at once; the stand-in does not animate cross-fades).</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            CanvasRenderer cr = canvasRenderer;
            if (cr == null || (!useRGB && !useAlpha)) return;
            Color current = cr.GetColor();
            Color c = new Color(useRGB ? targetColor.r : current.r, useRGB ? targetColor.g : current.g,
                                useRGB ? targetColor.b : current.b, useAlpha ? targetColor.a : current.a);
            cr.SetColor(c);
        }

        /// <summary>Whether the screen point hits this graphic's rect (screen-space overlay: world = screen pixels).</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            RectTransform rt = rectTransform;
            if (rt == null) return false;
            Vector3 s = rt.lossyScale;
            if (s.x == 0f || s.y == 0f) return false;
            Vector3 local = rt.InverseTransformPoint(new Vector3(sp.x, sp.y, 0f));
            Rect r = rt.rect;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }

        protected override void OnEnable() { base.OnEnable(); SetAllDirty(); }
        protected override void OnDisable() { SetLayoutDirty(); base.OnDisable(); }
        protected override void OnRectTransformDimensionsChange() { SetVerticesDirty(); }
    }

    public abstract class MaskableGraphic : Graphic { }

    /// <summary>Shows a sprite (or a plain rectangle in its colour when the sprite is null).</summary>
    public class Image : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private Sprite m_Sprite;
        [System.NonSerialized] private Sprite m_OverrideSprite;

        protected Image() { }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { if (ReferenceEquals(m_Sprite, value)) return; m_Sprite = value; SetAllDirty(); }
        }

        /// <summary>Shown instead of sprite while set (Selectable's sprite swap uses it).</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { if (ReferenceEquals(m_OverrideSprite, value)) return; m_OverrideSprite = value; SetAllDirty(); }
        }

        /// <summary>The sprite that is shown.</summary>
        public Sprite activeSprite { get { return overrideSprite; } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0; } }
        public virtual float preferredWidth { get { return activeSprite == null ? 0 : activeSprite.rect.width; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return 0; } }
        public virtual float preferredHeight { get { return activeSprite == null ? 0 : activeSprite.rect.height; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return 0; } }
    }
}
