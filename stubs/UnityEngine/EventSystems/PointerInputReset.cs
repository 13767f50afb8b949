// Stand-in for the Unity engine: hook EngineLoop.Reset calls to clear the pointer state
// (the event-system part implements ResetStateImpl in another file).
namespace UnityEngine.EventSystems
{
    public static partial class PointerInput
    {
        public static void ResetState() { ResetStateImpl(); }
        static partial void ResetStateImpl();
    }
}
