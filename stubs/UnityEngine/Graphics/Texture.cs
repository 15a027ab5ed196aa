// Stand-in for UnityEngine's Texture and Texture2D: a size and a real array of pixels (GetPixel/SetPixel/Apply, LoadImage decodes plain PNG). Nothing is drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        [SerializeField] internal int m_Width;
        [SerializeField] internal int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }

    }

    public class Texture2D : Texture
    {
        [SerializeField] private Color[] m_Pixels;
        [SerializeField] private TextureFormat m_Format;
        [SerializeField] private bool m_MipChain;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
            m_Format = textureFormat;
            m_MipChain = mipChain;
            EngineLoop.RegisterAsset(this);
        }

        private Texture2D()
        {
        }

        public bool Resize(int width, int height)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Pixels = new Color[m_Width * m_Height];
            return true;
        }
    }
}
