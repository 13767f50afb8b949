// Stand-in for the Unity engine: Camera. There is no renderer: rendering only calls the camera object's
// OnPreRender / OnPostRender scripts (each frame after LateUpdate and the layout pass, for every enabled camera
// on an active object, and on Render()); while they run, RenderTexture.active is the camera's targetTexture.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        Camera() { }

        /// <summary>The first enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in EngineLoop.FindObjects(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        public RenderTexture targetTexture { get; set; }

        /// <summary>Renders now (a blank frame): OnPreRender / OnPostRender on this camera's scripts.</summary>
        public void Render()
        {
            RenderFrame();
        }

        internal void RenderFrame()
        {
            RenderTexture previousActive = RenderTexture.active;
            if (targetTexture != null) RenderTexture.active = targetTexture;
            EngineLoop.CallRenderCallbacks(this, "OnPreRender");
            EngineLoop.CallRenderCallbacks(this, "OnPostRender");
            RenderTexture.active = previousActive;
        }
    }
}
