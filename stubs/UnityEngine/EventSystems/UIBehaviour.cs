// Stand-in for the Unity engine (UnityEngine.EventSystems): UIBehaviour, the base of the UI components.
// The engine loop finds Awake/OnEnable/Start/... by name (most derived declaration); being virtual, an
// override in a subclass runs through normal virtual dispatch.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour() { }

        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        /// <summary>Called when this object's RectTransform changed size (layout pass, screen size, script).</summary>
        protected virtual void OnRectTransformDimensionsChange() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
