// Stand-in for Unity's textures and sprites: textures hold their pixels (row 0 at the bottom, as in
// Unity), Texture2D encodes a real PNG, a sprite is a rectangle of a texture with a pivot and a
// pixels-per-unit scale. Nothing is drawn, so a render texture stays black.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        internal int m_width, m_height;
        internal Color[] m_pixels;

        internal Texture(int width, int height, Color fill)
        {
            m_width = width;
            m_height = height;
            m_pixels = new Color[width * height];
            for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = fill;
        }
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>
        /// mipChain is ignored and only one level of pixels is kept, where Unity builds mip levels
        /// when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : base(width, height, Color.clear)
        {
            format = textureFormat;
        }

        public TextureFormat format { get; }

        public Color[] GetPixels() { return (Color[])m_pixels.Clone(); }
        public void SetPixels(Color[] colors) { Array.Copy(colors, m_pixels, m_pixels.Length); }

        // Copies a block of the active render texture (the screen when none: black) to (destX, destY).
        public void ReadPixels(Rect source, int destX, int destY)
        {
            Texture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
                    if (dx >= m_width || dy >= m_height) continue;
                    bool inside = from != null && sx < from.m_width && sy < from.m_height;
                    // Source pixels outside the render texture read as black here, where Unity
                    // logs an error for a read outside its bounds.
                    m_pixels[dy * m_width + dx] = inside ? from.m_pixels[sy * from.m_width + sx] : Color.black;
                }
        }

        // An 8-bit PNG, RGB for RGB24 and RGBA otherwise, top row first.
        public byte[] EncodeToPNG()
        {
            bool alpha = format != TextureFormat.RGB24;
            int bpp = alpha ? 4 : 3;
            var raw = new byte[(m_width * bpp + 1) * m_height];
            int k = 0;
            for (int y = m_height - 1; y >= 0; y--)
            {
                raw[k++] = 0;
                for (int x = 0; x < m_width; x++)
                {
                    Color c = m_pixels[y * m_width + x];
                    raw[k++] = Byte(c.r);
                    raw[k++] = Byte(c.g);
                    raw[k++] = Byte(c.b);
                    if (alpha) raw[k++] = Byte(c.a);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var header = new MemoryStream();
            WriteBig(header, (uint)m_width);
            WriteBig(header, (uint)m_height);
            header.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", Zlib(raw));
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f); }

        static void WriteBig(Stream s, uint v)
        {
            s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            data.CopyTo(typed, 4);
            WriteBig(png, (uint)data.Length);
            png.Write(typed, 0, typed.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            WriteBig(png, ~crc);
        }

        // A zlib stream: header, deflate data, Adler-32 of the input.
        static byte[] Zlib(byte[] data)
        {
            var z = new MemoryStream();
            z.WriteByte(0x78);
            z.WriteByte(0x9C);
            using (var deflate = new DeflateStream(z, CompressionMode.Compress, true)) deflate.Write(data, 0, data.Length);
            uint a = 1, b = 0;
            foreach (byte d in data)
            {
                a = (a + d) % 65521;
                b = (b + a) % 65521;
            }
            WriteBig(z, (b << 16) | a);
            return z.ToArray();
        }
    }

    public sealed class RenderTexture : Texture
    {
        /// <summary>
        /// depth is ignored here, where Unity uses it as the bit count of the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) : base(width, height, Color.black) { }

        public static RenderTexture active { get; set; }
    }

    public sealed class MovieTexture : Texture
    {
        public MovieTexture() : base(0, 0, Color.black) { }

        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// loop is ignored and isPlaying stays true once Play is called, where Unity's turns false
        /// when a movie that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public sealed class Sprite : Object
    {
        Vector2 m_pivot;
        float m_pixelsPerUnit;

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }

        // pivot is normalised within rect: (0.5, 0.5) is the centre.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, m_pivot = pivot, m_pixelsPerUnit = pixelsPerUnit };
        }

        // In units around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / m_pixelsPerUnit;
                Vector2 center = new Vector2((0.5f - m_pivot.x) * size.x, (0.5f - m_pivot.y) * size.y);
                return new Bounds(center, size);
            }
        }
    }
}
