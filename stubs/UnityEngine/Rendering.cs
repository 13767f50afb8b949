// Stand-in for the Unity engine: textures and render textures (pixels kept in memory; there is no renderer).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() { return true; }
    }
}
