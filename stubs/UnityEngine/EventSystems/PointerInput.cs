// Stand-in for the Unity engine (UnityEngine.EventSystems): the finger. Host-facing (what the Unity player's
// touch screen and EventSystem do): Raycast, Down, Move, Up. Events go, as Unity's ExecuteEvents sends them, to
// every enabled handler component on the first object up the hierarchy that has one. Each pointer id has its
// own state, and Input's touch list follows the fingers (Began / Moved / Ended; the engine loop turns Began
// into Stationary and drops Ended touches at the end of the frame).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static partial class PointerInput
    {
        /// <summary>Pixels a finger must move from its press point before a drag begins (EventSystem.pixelDragThreshold).</summary>
        public const int DragThreshold = 10;

        static readonly Dictionary<int, PointerEventData> s_Pointers = new Dictionary<int, PointerEventData>();

        static partial void ResetStateImpl() { s_Pointers.Clear(); }

        // ------------------------------------------------------------------ raycast

        /// <summary>The topmost active Graphic with raycastTarget whose rect contains the screen point (or null):
        /// higher canvas sortingOrder first, then later in the hierarchy (drawn later) first.</summary>
        public static GameObject Raycast(Vector2 screenPosition)
        {
            Graphic best = null;
            int bestOrder = int.MinValue;
            foreach (GameObject root in EngineLoop.SceneRoots)
                Walk(root.transform, 0, false, false, screenPosition, ref best, ref bestOrder);
            return best == null ? null : best.gameObject;
        }

        static void Walk(Transform t, int order, bool inCanvas, bool worldSpace, Vector2 sp, ref Graphic best, ref int bestOrder)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf) return;
            Canvas canvas = go.GetComponent<Canvas>();
            if (canvas != null)
            {
                if (!canvas.enabled) return;
                if (!inCanvas) { order = canvas.sortingOrder; worldSpace = canvas.renderMode == RenderMode.WorldSpace; }
                else if (canvas.overrideSorting) order = canvas.sortingOrder;
                inCanvas = true;
            }
            if (!worldSpace)
            {
                foreach (Graphic g in go.GetComponents<Graphic>())
                {
                    if (!g.enabled || !g.raycastTarget || !g.Raycast(sp, null)) continue;
                    if (order >= bestOrder) { best = g; bestOrder = order; }
                }
            }
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), order, inCanvas, worldSpace, sp, ref best, ref bestOrder);
        }

        // ------------------------------------------------------------------ fingers

        /// <summary>A finger goes down at the screen position on target (what Raycast finds there).</summary>
        public static void Down(GameObject target, Vector2 screenPosition, int pointerId = 0)
        {
            if (s_Pointers.ContainsKey(pointerId)) Up(s_Pointers[pointerId].position, pointerId);

            var ed = new PointerEventData();
            s_Pointers[pointerId] = ed;
            ed.pointerId = pointerId;
            ed.position = screenPosition;
            ed.delta = Vector2.zero;
            ed.pressPosition = screenPosition;
            ed.eligibleForClick = true;
            ed.dragging = false;
            ed.useDragThreshold = true;
            ed.button = PointerEventData.InputButton.Left;
            ed.pointerCurrentRaycast = Hit(target, screenPosition);
            ed.pointerPressRaycast = ed.pointerCurrentRaycast;
            ed.pointerEnter = target;
            SetTouch(pointerId, screenPosition, TouchPhase.Began);

            if (target != null)
            {
                GameObject newPressed = ExecuteHierarchy<IPointerDownHandler>(target, h => h.OnPointerDown(ed));
                if (newPressed == null) newPressed = GetEventHandler<IPointerClickHandler>(target);
                ed.pointerPress = newPressed;
                ed.rawPointerPress = target;
                ed.clickCount = 1;
                ed.clickTime = Time.unscaledTime;
                ed.pointerDrag = GetEventHandler<IDragHandler>(target);
                if (ed.pointerDrag != null) Execute<IInitializePotentialDragHandler>(ed.pointerDrag, h => h.OnInitializePotentialDrag(ed));
            }
            AfterEvent();
        }

        /// <summary>The finger moves: past DragThreshold pixels from the press the drag begins, then each move drags.</summary>
        public static void Move(Vector2 screenPosition, int pointerId = 0)
        {
            PointerEventData ed;
            if (!s_Pointers.TryGetValue(pointerId, out ed)) return;
            ed.delta = screenPosition - ed.position;
            ed.position = screenPosition;
            ed.pointerCurrentRaycast = Hit(Raycast(screenPosition), screenPosition);
            SetTouch(pointerId, screenPosition, TouchPhase.Moved);

            if (ed.pointerDrag != null && ed.IsPointerMoving())
            {
                if (!ed.dragging && (!ed.useDragThreshold || (ed.pressPosition - ed.position).sqrMagnitude >= DragThreshold * DragThreshold))
                {
                    Execute<IBeginDragHandler>(ed.pointerDrag, h => h.OnBeginDrag(ed));
                    ed.dragging = true;
                }
                if (ed.dragging)
                {
                    // as Unity: a drag taken by another object than the pressed one releases the press (no click)
                    if (ed.pointerPress != ed.pointerDrag)
                    {
                        Execute<IPointerUpHandler>(ed.pointerPress, h => h.OnPointerUp(ed));
                        ed.eligibleForClick = false;
                        ed.pointerPress = null;
                        ed.rawPointerPress = null;
                    }
                    Execute<IDragHandler>(ed.pointerDrag, h => h.OnDrag(ed));
                }
            }
            AfterEvent();
        }

        /// <summary>The finger lifts: pointer up, click when still eligible over the pressed object, else drop on
        /// what is under the finger, then end of drag.</summary>
        public static void Up(Vector2 screenPosition, int pointerId = 0)
        {
            PointerEventData ed;
            if (!s_Pointers.TryGetValue(pointerId, out ed)) return;
            ed.delta = screenPosition - ed.position;
            ed.position = screenPosition;
            GameObject currentOverGo = Raycast(screenPosition);
            ed.pointerCurrentRaycast = Hit(currentOverGo, screenPosition);
            SetTouch(pointerId, screenPosition, TouchPhase.Ended);

            Execute<IPointerUpHandler>(ed.pointerPress, h => h.OnPointerUp(ed));
            GameObject pointerUpHandler = GetEventHandler<IPointerClickHandler>(currentOverGo);
            if (ed.pointerPress != null && ed.pointerPress == pointerUpHandler && ed.eligibleForClick)
                Execute<IPointerClickHandler>(ed.pointerPress, h => h.OnPointerClick(ed));
            else if (ed.pointerDrag != null && ed.dragging)
                ExecuteHierarchy<IDropHandler>(currentOverGo, h => h.OnDrop(ed));

            ed.eligibleForClick = false;
            ed.pointerPress = null;
            ed.rawPointerPress = null;
            if (ed.pointerDrag != null && ed.dragging)
                Execute<IEndDragHandler>(ed.pointerDrag, h => h.OnEndDrag(ed));
            ed.dragging = false;
            ed.pointerDrag = null;
            s_Pointers.Remove(pointerId);
            AfterEvent();
        }

        /// <summary>Events happen before the frame's layout in Unity; here they come between frames, so the layout
        /// is brought up to date at once (as the end of that frame would).</summary>
        static void AfterEvent() { LayoutRebuilder.RunLayoutPass(); }

        static RaycastResult Hit(GameObject go, Vector2 sp)
        {
            return new RaycastResult { gameObject = go, screenPosition = sp, worldPosition = new Vector3(sp.x, sp.y, 0f), worldNormal = new Vector3(0f, 0f, -1f) };
        }

        /// <summary>Keeps Input's touch list in step with the fingers (and the mouse with pointer 0).</summary>
        static void SetTouch(int pointerId, Vector2 position, TouchPhase phase)
        {
            var touches = new List<Touch>(Input.touches);
            int index = touches.FindIndex(t => t.fingerId == pointerId);
            Touch touch = index >= 0 ? touches[index] : new Touch { fingerId = pointerId, position = position, rawPosition = position, tapCount = 1, type = TouchType.Direct, pressure = 1f };
            if (phase == TouchPhase.Began || index < 0)
            {
                touch.deltaPosition = Vector2.zero;
                touch.rawPosition = position;
            }
            else touch.deltaPosition += position - touch.position;
            // a touch that began this frame stays Began for its first frame even if it already moved
            if (!(phase == TouchPhase.Moved && index >= 0 && touch.phase == TouchPhase.Began)) touch.phase = phase;
            touch.position = position;
            touch.deltaTime = Time.deltaTime;
            if (index >= 0) touches[index] = touch; else touches.Add(touch);
            Input.SetTouches(touches.ToArray());
            if (pointerId == 0) Input.SetMouseButton(0, phase != TouchPhase.Ended);
        }

        // ------------------------------------------------------------------ ExecuteEvents (as Unity)

        /// <summary>Calls every enabled component on target that implements T; true if there was one.</summary>
        static bool Execute<T>(GameObject target, Action<T> functor) where T : class, IEventSystemHandler
        {
            if (target == null) return false;
            bool any = false;
            foreach (T handler in target.GetComponents<T>())
            {
                if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
                any = true;
                try { functor(handler); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return any;
        }

        /// <summary>Execute on the first object from root up the hierarchy that handles T; returns that object.</summary>
        static GameObject ExecuteHierarchy<T>(GameObject root, Action<T> functor) where T : class, IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                if (Execute(t.gameObject, functor)) return t.gameObject;
            return null;
        }

        /// <summary>The first object from root up the hierarchy with an enabled T handler.</summary>
        static GameObject GetEventHandler<T>(GameObject root) where T : class, IEventSystemHandler
        {
            for (Transform t = root == null ? null : root.transform; t != null; t = t.parent)
                foreach (T handler in t.gameObject.GetComponents<T>())
                    if (!(handler is Behaviour b) || b.isActiveAndEnabled) return t.gameObject;
            return null;
        }
    }
}
