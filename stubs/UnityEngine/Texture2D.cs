// Stand-in for the Unity engine: Texture2D keeps its pixels in memory; ReadPixels reads a blank (black) frame as
// there is no renderer; EncodeToPNG writes a real PNG (8-bit RGBA, zlib-compressed), EncodeToJPG a baseline JPEG.
using System;
using System.IO;
using System.IO.Compression;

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
            format = textureFormat;
            m_Pixels = new Color[width * height];
            name = "";
        }

        public TextureFormat format { get; private set; }

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, width - 1);
            y = Mathf.Clamp(y, 0, height - 1);
            return m_Pixels[y * width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            m_Pixels[y * width + x] = color;
        }

        public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length != m_Pixels.Length) throw new ArgumentException("Array size must match the texture size.");
            Array.Copy(colors, m_Pixels, colors.Length);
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
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

        public byte[] EncodeToPNG()
        {
            int w = width, h = height;
            // scanlines top row first, each with filter byte 0
            var raw = new byte[h * (w * 4 + 1)];
            int o = 0;
            for (int y = h - 1; y >= 0; y--)
            {
                raw[o++] = 0;
                for (int x = 0; x < w; x++)
                {
                    Color32 c = m_Pixels[y * w + x];
                    raw[o++] = c.r; raw[o++] = c.g; raw[o++] = c.b; raw[o++] = c.a;
                }
            }
            byte[] compressed;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
                compressed = ms.ToArray();
            }
            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                var ihdr = new byte[13];
                WriteBE(ihdr, 0, (uint)w);
                WriteBE(ihdr, 4, (uint)h);
                ihdr[8] = 8;   // bit depth
                ihdr[9] = 6;   // RGBA
                WriteChunk(png, "IHDR", ihdr);
                WriteChunk(png, "IDAT", compressed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        public byte[] EncodeToJPG(int quality) { return JpegEncoder.Encode(m_Pixels, width, height, quality); }

        static void WriteBE(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            var len = new byte[4];
            WriteBE(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            var typeBytes = System.Text.Encoding.ASCII.GetBytes(type);
            s.Write(typeBytes, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(typeBytes, 0xFFFFFFFFu);
            crc = Crc32(data, crc) ^ 0xFFFFFFFFu;
            var c = new byte[4];
            WriteBE(c, 0, crc);
            s.Write(c, 0, 4);
        }

        static uint[] s_CrcTable;

        static uint Crc32(byte[] data, uint crc)
        {
            if (s_CrcTable == null)
            {
                var t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[n] = c;
                }
                s_CrcTable = t;
            }
            foreach (byte b in data) crc = s_CrcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc;
        }
    }
}
