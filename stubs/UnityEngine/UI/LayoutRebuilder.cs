// Stand-in for the Unity engine: hook for the layout pass that EngineLoop.Frame runs after LateUpdate
// (the UI part implements RunLayoutPassImpl in another file).
namespace UnityEngine.UI
{
    public static partial class LayoutRebuilder
    {
        public static void RunLayoutPass() { RunLayoutPassImpl(); }
        static partial void RunLayoutPassImpl();
    }
}
