// Stand-in for UnityEngine's Texture and Texture2D: a size. Nothing is drawn.
using System;

namespace UnityEngine
{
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
        /// <summary>
        /// Keeps only the size; Unity's Texture2D also holds pixels.
        /// </summary>
        public Texture2D(int width, int height)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            EngineLoop.RegisterAsset(this);
        }

        private Texture2D()
        {
        }
    }
}
