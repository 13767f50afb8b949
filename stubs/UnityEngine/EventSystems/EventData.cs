// Stand-in for the Unity engine (UnityEngine.EventSystems): event data and the pointer handler interfaces.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

    public class BaseEventData
    {
        bool m_Used;

        public bool used { get { return m_Used; } }
        public void Use() { m_Used = true; }
    }

    /// <summary>What the pointer hit: the object and where (screen space).</summary>
    public struct RaycastResult
    {
        public GameObject gameObject;
        public Vector3 worldPosition;
        public Vector3 worldNormal;
        public Vector2 screenPosition;

        public override string ToString() { return gameObject == null ? "(no hit)" : "Name: " + gameObject.name + " at " + screenPosition; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public bool useDragThreshold { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }

        public PointerEventData() : this(null) { }

        /// <summary>
        /// The event system argument is ignored and nothing is stored; Unity's constructor keeps
        /// the event system it is given on the event data.
        /// </summary>
        public PointerEventData(object eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            position = Vector2.zero;
            delta = Vector2.zero;
            pressPosition = Vector2.zero;
            clickTime = 0f;
            clickCount = 0;
            useDragThreshold = true;
            dragging = false;
            button = InputButton.Left;
        }

        public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }

        public override string ToString()
        {
            return "pointer " + pointerId + " at " + position + (dragging ? " dragging" : "");
        }
    }
}
