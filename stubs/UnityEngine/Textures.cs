// Stand-in for the Unity engine (no engine runs here): textures with real pixels (Texture, Texture2D, RenderTexture) and Sprite.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] protected int m_Width;
        [SerializeField] protected int m_Height;

        public int width => m_Width;
        public int height => m_Height;
    }

    /// <summary>A texture whose pixels are kept in memory, row by row from the bottom row up, as Unity has them.</summary>
    public class Texture2D : Texture
    {
        [SerializeField] private Color[] m_Pixels;

        // A new texture is filled with clear pixels.
        public Texture2D(int width, int height)
        {
            if (width < 0 || height < 0) throw new ArgumentException("Texture size must not be negative.");
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
        }

        /// <summary>The pixel at (x, y); coordinates outside the texture are clamped to its edge.</summary>
        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0) return Color.clear;
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        /// <summary>Sets the pixel at (x, y); coordinates outside the texture are ignored.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
            m_Pixels[y * m_Width + x] = color;
        }

        public Color[] GetPixels() => (Color[])m_Pixels.Clone();

        /// <summary>A block of pixels, row by row from the bottom; a block outside the texture throws.</summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            var result = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    result[j * blockWidth + i] = GetPixel(x + i, y + j);
            return result;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
                throw new ArgumentException("Array size must be at least width*height.");
            Array.Copy(colors, m_Pixels, m_Pixels.Length);
        }

        /// <summary>Writes a block of pixels, row by row from the bottom; pixels outside the texture are skipped.</summary>
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least blockWidth*blockHeight.");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }

        /// <summary>Copies the rectangle <paramref name="source"/> of RenderTexture.active into this texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            if (from == null) return; // no screen to read from
            int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int j = 0; j < h; j++)
                for (int i = 0; i < w; i++)
                {
                    int x = sx + i, y = sy + j;
                    if (x < 0 || y < 0 || x >= from.width || y >= from.height) continue;
                    SetPixel(destX + i, destY + j, from.pixels[y * from.width + x]);
                }
        }

        /// <summary>Uploads to the graphics card in Unity; nothing to do here.</summary>
        public void Apply() { }

        /// <summary>Changes the size; the content is then undefined in Unity, here clear.</summary>
        public bool Resize(int width, int height)
        {
            if (width < 0 || height < 0) return false;
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color[width * height];
            return true;
        }

        /// <summary>The texture as a PNG file (8-bit RGBA).</summary>
        public byte[] EncodeToPNG()
        {
            var png = PngBuilder.Create(m_Width, m_Height, true);
            for (int y = 0; y < m_Height; y++)
                for (int x = 0; x < m_Width; x++)
                {
                    // Unity's rows go bottom-up, PNG rows top-down.
                    var c = m_Pixels[(m_Height - 1 - y) * m_Width + x];
                    png.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, y);
                }
            using (var stream = new MemoryStream())
            {
                png.Save(stream);
                return stream.ToArray();
            }
        }

        static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
    }

    /// <summary>A render target; Camera.Render fills its pixels (row by row from the bottom).</summary>
    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        internal Color[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
            pixels = new Color[width * height];
        }
    }

    public class Sprite : Object
    {
        private Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }
}
