// Stand-in for the Unity engine: Screen. The host sets the size (default 1080 x 1920, portrait).
namespace UnityEngine
{
    public static partial class Screen
    {
        const int DefaultWidth = 1080, DefaultHeight = 1920;

        public static int width { get; private set; } = DefaultWidth;
        public static int height { get; private set; } = DefaultHeight;

        /// <summary>Host: the window / device size in pixels (scripts notice it by polling width / height).</summary>
        public static void SetSize(int w, int h)
        {
            width = w;
            height = h;
        }

        internal static void ResetState()
        {
            width = DefaultWidth;
            height = DefaultHeight;
        }
    }
}
