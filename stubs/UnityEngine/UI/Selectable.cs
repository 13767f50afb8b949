// Stand-in for the Unity engine (UnityEngine.UI): Selectable, Button, SpriteState, ColorBlock.
// States follow the pointer: Pressed on pointer down, Normal on pointer up, Disabled while not interactable;
// each change calls the virtual DoStateTransition (colour tint on the target graphic's renderer, or sprite swap).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct SpriteState : IEquatable<SpriteState>
    {
        [SerializeField] private Sprite m_HighlightedSprite;
        [SerializeField] private Sprite m_PressedSprite;
        [SerializeField] private Sprite m_SelectedSprite;
        [SerializeField] private Sprite m_DisabledSprite;

        public Sprite highlightedSprite { get { return m_HighlightedSprite; } set { m_HighlightedSprite = value; } }
        public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
        public Sprite selectedSprite { get { return m_SelectedSprite; } set { m_SelectedSprite = value; } }
        public Sprite disabledSprite { get { return m_DisabledSprite; } set { m_DisabledSprite = value; } }

        public bool Equals(SpriteState other)
        {
            return ReferenceEquals(m_HighlightedSprite, other.m_HighlightedSprite) && ReferenceEquals(m_PressedSprite, other.m_PressedSprite)
                && ReferenceEquals(m_SelectedSprite, other.m_SelectedSprite) && ReferenceEquals(m_DisabledSprite, other.m_DisabledSprite);
        }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color selectedColor;
        public Color disabledColor;
        public float colorMultiplier;
        public float fadeDuration;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = new Color32(255, 255, 255, 255),
                    highlightedColor = new Color32(245, 245, 245, 255),
                    pressedColor = new Color32(200, 200, 200, 255),
                    selectedColor = new Color32(245, 245, 245, 255),
                    disabledColor = new Color32(200, 200, 200, 128),
                    colorMultiplier = 1f,
                    fadeDuration = 0.1f
                };
            }
        }
    }

    [DisallowMultipleComponent]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] private SpriteState m_SpriteState;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        [NonSerialized] private bool isPointerInside;
        [NonSerialized] private bool isPointerDown;

        protected Selectable() { }

        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; OnSetProperty(); } }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { if (m_SpriteState.Equals(value)) return; m_SpriteState = value; OnSetProperty(); }
        }

        public Graphic targetGraphic { get { return m_TargetGraphic; } set { if (ReferenceEquals(m_TargetGraphic, value)) return; m_TargetGraphic = value; OnSetProperty(); } }

        public bool interactable
        {
            get { return m_Interactable; }
            set { if (m_Interactable == value) return; m_Interactable = value; OnSetProperty(); }
        }

        /// <summary>The target graphic as an Image (sprite swap works on it).</summary>
        public Image image { get { EnsureTargetGraphic(); return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }

        public virtual bool IsInteractable() { return m_Interactable; }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (isPointerDown && isPointerInside) return SelectionState.Pressed;
                return SelectionState.Normal;
            }
        }

        /// <summary>As the editor does when the component is added: the object's own Graphic is the target.</summary>
        void EnsureTargetGraphic()
        {
            if (ReferenceEquals(m_TargetGraphic, null) && gameObject != null) m_TargetGraphic = GetComponent<Graphic>();
        }

        protected override void Awake() { base.Awake(); EnsureTargetGraphic(); }

        protected override void OnEnable()
        {
            base.OnEnable();
            isPointerDown = false;
            isPointerInside = false;
            EnsureTargetGraphic();
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            isPointerDown = false;
            isPointerInside = false;
            if (m_Transition == Transition.ColorTint) StartColorTween(Color.white, true);
            else if (m_Transition == Transition.SpriteSwap) DoSpriteSwap(null);
            base.OnDisable();
        }

        /// <summary>A changed property shows at once; before Awake (a scene being built) OnEnable shows the state.</summary>
        private void OnSetProperty()
        {
            if (!m_Awoken) return;
            EnsureTargetGraphic();
            DoStateTransition(currentSelectionState, false);
        }

        /// <summary>
        /// Unity's Animation transition sets animator triggers. Here Animation, like None, changes
        /// nothing.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            Color tintColor;
            Sprite transitionSprite;
            switch (state)
            {
                case SelectionState.Highlighted: tintColor = m_Colors.highlightedColor; transitionSprite = m_SpriteState.highlightedSprite; break;
                case SelectionState.Pressed: tintColor = m_Colors.pressedColor; transitionSprite = m_SpriteState.pressedSprite; break;
                case SelectionState.Selected: tintColor = m_Colors.selectedColor; transitionSprite = m_SpriteState.selectedSprite; break;
                case SelectionState.Disabled: tintColor = m_Colors.disabledColor; transitionSprite = m_SpriteState.disabledSprite; break;
                default: tintColor = m_Colors.normalColor; transitionSprite = null; break;
            }

            if (gameObject == null || !gameObject.activeInHierarchy) return;
            if (m_Transition == Transition.ColorTint) StartColorTween(tintColor * m_Colors.colorMultiplier, instant);
            else if (m_Transition == Transition.SpriteSwap) DoSpriteSwap(transitionSprite);
        }

        void StartColorTween(Color targetColor, bool instant)
        {
            if (m_TargetGraphic == null) return;
            m_TargetGraphic.CrossFadeColor(targetColor, instant ? 0f : m_Colors.fadeDuration, true, true);
        }

        void DoSpriteSwap(Sprite newSprite)
        {
            Image img = m_TargetGraphic as Image;
            if (img == null) return;
            img.overrideSprite = newSprite;
        }

        void EvaluateAndTransition()
        {
            if (!IsActive() || !IsInteractable()) return;
            DoStateTransition(currentSelectionState, false);
        }

        /// <summary>
        /// Unity's OnPointerDown also makes this the EventSystem's selected object when it is
        /// interactable and has navigation. This stub leaves selection alone.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            isPointerDown = true;
            isPointerInside = true;   // a finger is over what it presses
            EvaluateAndTransition();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            isPointerDown = false;
            isPointerInside = false;  // a lifted finger leaves the control
            EvaluateAndTransition();
        }
    }

    /// <summary>
    /// Unity's Button also answers the submit event with a click and a brief pressed tint. This
    /// stub clicks only on a left pointer click.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected Button() { }

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        private void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }
    }
}
