// Stand-in for the Unity engine: Canvas (namespace UnityEngine, as in Unity). A root Screen Space canvas is
// sized to the screen by the layout pass (size = screen / scaleFactor, localScale = scaleFactor).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    public sealed class Canvas : Behaviour
    {
        float m_ScaleFactor = 1f;

        Canvas() { }

        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public bool pixelPerfect { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value <= 0f ? 1f : value; } }
    }
}
