// Stand-in for Unity's Texture, Texture2D, TextureFormat and Sprite: pixels kept in memory
// (row 0 at the bottom, as in Unity); nothing is uploaded to a GPU.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
    }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        protected Texture() { }

        public int width => m_Width;
        public int height => m_Height;
    }

    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
        }

        /// A copy of the pixels, row by row from the bottom.
        public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
                throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_Pixels, m_Pixels.Length);
        }

        /// Uploads the pixels to the GPU in Unity; there is none here.
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        /// pivot is relative to the rect (0..1); nothing reads the texture, rect or pivot back, so none is kept.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }
}
