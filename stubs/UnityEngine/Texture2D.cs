// Stand-in for the Unity engine: Texture2D keeps its pixels in memory; ReadPixels reads a blank (black) frame as
// there is no renderer; EncodeToPNG (8-bit RGBA) and EncodeToJPG are SkiaSharp's encoders.
using SkiaSharp;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, BGRA32 = 14 }

    public sealed class Texture2D : Texture
    {
        Color[] m_Pixels;   // row 0 is the bottom row, as in Unity

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            if (width <= 0 || height <= 0) throw new UnityException("Failed to create texture because of invalid parameters.");
            base.width = width;
            base.height = height;
            m_Pixels = new Color[width * height];
            name = "";
        }

        void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_Pixels[y * width + x] = color;
        }

        /// <summary>Reads the active render target into the texture at (destX, destY): a blank black frame here.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    SetPixel(destX + x, destY + y, Color.black);
        }

        public void Apply() { }

        public byte[] EncodeToPNG() { return Encode(SKEncodedImageFormat.Png, 100); }

        public byte[] EncodeToJPG() { return Encode(SKEncodedImageFormat.Jpeg, 75); }

        /// <summary>The pixels as 8-bit RGBA, top row first, encoded by SkiaSharp.</summary>
        byte[] Encode(SKEncodedImageFormat imageFormat, int quality)
        {
            int w = width, h = height;
            var rgba = new byte[w * h * 4];
            int o = 0;
            for (int y = h - 1; y >= 0; y--)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = m_Pixels[y * w + x];
                    rgba[o++] = c.r; rgba[o++] = c.g; rgba[o++] = c.b; rgba[o++] = c.a;
                }
            using (SKImage image = SKImage.FromPixelCopy(new SKImageInfo(w, h, SKColorType.Rgba8888, SKAlphaType.Unpremul), rgba))
            using (SKData data = image.Encode(imageFormat, quality))
                return data.ToArray();
        }
    }
}
