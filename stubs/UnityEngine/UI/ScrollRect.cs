// Stand-in for the Unity engine (UnityEngine.UI): ScrollRect. Dragging moves the content by the pointer's
// movement (in the viewport's local space); past the edges it stretches (Elastic) or stops (Clamped); after a
// drag the content keeps its velocity (inertia) and springs back inside, in LateUpdate on simulated time.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's ScrollRect also does several things this stub does not: it takes scroll-wheel input,
    /// drives scrollbars, exposes movementType, elasticity, decelerationRate and scrollSensitivity
    /// as properties, and takes part in layout. Here movement type, elasticity and deceleration can
    /// only be set through the serialized fields.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        [NonSerialized] private Vector2 m_PointerStartLocalCursor = Vector2.zero;
        [NonSerialized] private Vector2 m_ContentStartPosition = Vector2.zero;
        [NonSerialized] private Vector2 m_Velocity;
        [NonSerialized] private bool m_Dragging;
        [NonSerialized] private Vector2 m_PrevPosition = Vector2.zero;
        [NonSerialized] private Vector2 m_ViewMin, m_ViewMax, m_ContentMin, m_ContentMax;
        [NonSerialized] private Vector2 m_PrevViewMin, m_PrevViewMax, m_PrevContentMin, m_PrevContentMax;

        protected ScrollRect() { }

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        public void StopMovement() { m_Velocity = Vector2.zero; }

        protected override void OnEnable() { base.OnEnable(); m_Dragging = false; }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            UpdateBounds();
            m_PointerStartLocalCursor = LocalCursor(eventData.position);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            UpdateBounds();
            Vector2 pointerDelta = LocalCursor(eventData.position) - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + pointerDelta;

            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            if (m_MovementType == MovementType.Elastic)
            {
                if (offset.x != 0) position.x = position.x - RubberDelta(offset.x, m_ViewMax.x - m_ViewMin.x);
                if (offset.y != 0) position.y = position.y - RubberDelta(offset.y, m_ViewMax.y - m_ViewMin.y);
            }
            SetContentAnchoredPosition(position);
        }

        /// <summary>
        /// Unity maps the pointer into the viewport with
        /// RectTransformUtility.ScreenPointToLocalPointInRectangle and the event's camera. This
        /// stub treats the screen position as a world point and inverts only the viewport's
        /// transform, with no camera.
        /// </summary>
        Vector2 LocalCursor(Vector2 screenPosition)
        {
            Vector3 p = viewRect.InverseTransformPoint(new Vector3(screenPosition.x, screenPosition.y, 0f));
            return new Vector2(p.x, p.y);
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = position;
                UpdateBounds();
            }
        }

        protected virtual void LateUpdate()
        {
            // Unity's LateUpdate forces any pending layout rebuild before reading the bounds, and
            // updates its scrollbars when the value changes. This stub does neither, so it reads
            // the bounds from the layout as it stands.
            if (m_Content == null) return;
            UpdateBounds();
            float deltaTime = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    if (m_MovementType == MovementType.Elastic && offset[axis] != 0)
                    {
                        float speed = m_Velocity[axis];
                        position[axis] = SmoothDamp(m_Content.anchoredPosition[axis], m_Content.anchoredPosition[axis] + offset[axis], ref speed, m_Elasticity, deltaTime);
                        if (Mathf.Abs(speed) < 1) speed = 0;
                        m_Velocity[axis] = speed;
                    }
                    else if (m_Inertia)
                    {
                        m_Velocity[axis] *= Mathf.Pow(m_DecelerationRate, deltaTime);
                        if (Mathf.Abs(m_Velocity[axis]) < 1) m_Velocity[axis] = 0;
                        position[axis] += m_Velocity[axis] * deltaTime;
                    }
                    else m_Velocity[axis] = 0;
                }

                if (m_MovementType == MovementType.Clamped)
                {
                    offset = CalculateOffset(position - m_Content.anchoredPosition);
                    position += offset;
                }
                SetContentAnchoredPosition(position);
            }

            if (m_Dragging && m_Inertia && deltaTime > 0f)
            {
                Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / deltaTime;
                m_Velocity = Vector2.Lerp(m_Velocity, newVelocity, deltaTime * 10);
            }

            if (m_ViewMin != m_PrevViewMin || m_ViewMax != m_PrevViewMax || m_ContentMin != m_PrevContentMin
                || m_ContentMax != m_PrevContentMax || m_Content.anchoredPosition != m_PrevPosition)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
                UpdatePrevData();
            }
        }

        void UpdatePrevData()
        {
            m_PrevPosition = m_Content == null ? Vector2.zero : m_Content.anchoredPosition;
            m_PrevViewMin = m_ViewMin; m_PrevViewMax = m_ViewMax;
            m_PrevContentMin = m_ContentMin; m_PrevContentMax = m_ContentMax;
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        /// <summary>0 = content at its left / bottom end in view, 1 = right / top end.</summary>
        float GetNormalizedPosition(int axis)
        {
            UpdateBounds();
            float contentSize = m_ContentMax[axis] - m_ContentMin[axis];
            float viewSize = m_ViewMax[axis] - m_ViewMin[axis];
            if (contentSize <= viewSize) return (m_ViewMin[axis] > m_ContentMin[axis]) ? 1 : 0;
            return (m_ViewMin[axis] - m_ContentMin[axis]) / (contentSize - viewSize);
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            UpdateBounds();
            float hiddenLength = (m_ContentMax[axis] - m_ContentMin[axis]) - (m_ViewMax[axis] - m_ViewMin[axis]);
            float contentBoundsMinPosition = m_ViewMin[axis] - value * hiddenLength;
            float newLocalPosition = m_Content.localPosition[axis] + contentBoundsMinPosition - m_ContentMin[axis];
            Vector3 localPosition = m_Content.localPosition;
            if (Mathf.Abs(localPosition[axis] - newLocalPosition) > 0.01f)
            {
                localPosition[axis] = newLocalPosition;
                m_Content.localPosition = localPosition;
                m_Velocity[axis] = 0;
                UpdateBounds();
            }
        }

        static float RubberDelta(float overStretching, float viewSize)
        {
            return (1 - (1 / ((Mathf.Abs(overStretching) * 0.55f / viewSize) + 1))) * viewSize * Mathf.Sign(overStretching);
        }

        /// <summary>View bounds = the viewport's rect; content bounds = the content's corners in viewport space,
        /// widened to the view where the content is smaller (around the content's pivot).</summary>
        protected void UpdateBounds()
        {
            RectTransform view = viewRect;
            Rect vr = view.rect;
            m_ViewMin = vr.min;
            m_ViewMax = vr.max;
            if (m_Content == null)
            {
                m_ContentMin = m_ContentMax = Vector2.zero;
                return;
            }

            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 c in corners)
            {
                Vector3 p = view.InverseTransformPoint(c);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }

            Vector2 size = max - min, center = (min + max) * 0.5f, viewSize = m_ViewMax - m_ViewMin;
            Vector2 pivot = m_Content.pivot;
            for (int axis = 0; axis < 2; axis++)
            {
                float excess = viewSize[axis] - size[axis];
                if (excess > 0)
                {
                    center[axis] -= excess * (pivot[axis] - 0.5f);
                    size[axis] = viewSize[axis];
                }
            }
            m_ContentMin = center - size * 0.5f;
            m_ContentMax = center + size * 0.5f;
        }

        Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            Vector2 min = m_ContentMin, max = m_ContentMax;
            if (m_Horizontal)
            {
                min.x += delta.x; max.x += delta.x;
                if (min.x > m_ViewMin.x) offset.x = m_ViewMin.x - min.x;
                else if (max.x < m_ViewMax.x) offset.x = m_ViewMax.x - max.x;
            }
            if (m_Vertical)
            {
                min.y += delta.y; max.y += delta.y;
                if (max.y < m_ViewMax.y) offset.y = m_ViewMax.y - max.y;
                else if (min.y > m_ViewMin.y) offset.y = m_ViewMin.y - min.y;
            }
            return offset;
        }

        /// <summary>Critically damped spring towards target (as Mathf.SmoothDamp).</summary>
        static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float deltaTime)
        {
            smoothTime = Mathf.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if ((target - current > 0f) == (output > target))
            {
                output = target;
                currentVelocity = (output - target) / Mathf.Max(deltaTime, 1e-6f);
            }
            return output;
        }
    }
}
