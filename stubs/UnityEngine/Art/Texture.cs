// Stand-in for the engine's textures: Texture, Texture2D (pixels kept in memory, nothing drawn), TextureFormat.
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width;
        [SerializeField] protected int m_Height;

        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        private Color[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            format = textureFormat;
            m_Pixels = new Color[width * height];
        }

        public TextureFormat format { get; private set; }

        // Fills the block row by row from the colour array, as the engine does.
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    if (x + i >= 0 && y + j >= 0 && x + i < m_Width && y + j < m_Height)
                    {
                        m_Pixels[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the engine, which uploads the pixels to the graphics card here, this does
        /// nothing; mipChain is ignored and every format stores full Color values.
        /// </summary>
        public void Apply() { }
    }
}
