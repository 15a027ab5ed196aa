// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot and a pixels-per-unit scale; its quad vertices and UVs are computed from them. Nothing is drawn.
using System;

namespace UnityEngine
{

    public enum SpritePackingMode { Tight = 0, Rectangle = 1 }

    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;
        [SerializeField] private bool m_Packed;
        [SerializeField] private SpritePackingMode m_PackingMode = SpritePackingMode.Rectangle;

        private Sprite()
        {
        }

        /// <summary>A sprite over a rect of a texture; the pivot is given from 0 to 1 of the rect.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            sprite.m_Pivot = Vector2.Scale(pivot, rect.size);
            return sprite;
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        /// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot
        {
            get { return m_Pivot; }
        }

        public float pixelsPerUnit
        {
            get { return m_PixelsPerUnit; }
        }

        public bool packed
        {
            get { return m_Packed; }
        }

        public SpritePackingMode packingMode
        {
            get { return m_PackingMode; }
        }

        /// <summary>The four corners of the quad, in units relative to the pivot (bottom-left, top-left, top-right, bottom-right).</summary>
        public Vector2[] vertices
        {
            get
            {
                float ppu = m_PixelsPerUnit;
                float x0 = -m_Pivot.x / ppu;
                float y0 = -m_Pivot.y / ppu;
                float x1 = (m_Rect.width - m_Pivot.x) / ppu;
                float y1 = (m_Rect.height - m_Pivot.y) / ppu;
                return new[] { new Vector2(x0, y0), new Vector2(x0, y1), new Vector2(x1, y1), new Vector2(x1, y0) };
            }
        }

        /// <summary>The texture coordinates of the four corners, in the same order as vertices.</summary>
        public Vector2[] uv
        {
            get
            {
                float w = m_Texture != null && m_Texture.width > 0 ? m_Texture.width : 1f;
                float h = m_Texture != null && m_Texture.height > 0 ? m_Texture.height : 1f;
                float u0 = m_Rect.xMin / w;
                float v0 = m_Rect.yMin / h;
                float u1 = m_Rect.xMax / w;
                float v1 = m_Rect.yMax / h;
                return new[] { new Vector2(u0, v0), new Vector2(u0, v1), new Vector2(u1, v1), new Vector2(u1, v0) };
            }
        }

        public ushort[] triangles
        {
            get { return new ushort[] { 0, 1, 2, 2, 3, 0 }; }
        }
    }
}
