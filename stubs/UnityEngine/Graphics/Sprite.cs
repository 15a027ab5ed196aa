// Stand-in for UnityEngine.Sprite: a rectangle of a texture with a pivot and a pixels-per-unit scale; bounds, quad vertices and UVs are computed from them. Nothing is drawn.
using System;

namespace UnityEngine
{
    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public enum SpritePackingMode { Tight = 0, Rectangle = 1 }

    public enum SpritePackingRotation { None = 0, Any = 15 }

    public enum SpriteAlignment { Center = 0, TopLeft = 1, TopCenter = 2, TopRight = 3, LeftCenter = 4, RightCenter = 5, BottomLeft = 6, BottomCenter = 7, BottomRight = 8, Custom = 9 }

    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }

    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }

    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D m_Texture;
        [SerializeField] private Rect m_Rect;
        [SerializeField] private Vector2 m_Pivot;
        [SerializeField] private float m_PixelsPerUnit = 100f;
        [SerializeField] private Vector4 m_Border;
        [SerializeField] private SpriteMeshType m_MeshType = SpriteMeshType.Tight;
        [SerializeField] private bool m_Packed;
        [SerializeField] private SpritePackingMode m_PackingMode = SpritePackingMode.Rectangle;

        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight, Vector4.zero);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
        }

        /// <summary>pivot is normalised to the rect (0.5, 0.5 = centre), as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
            {
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
            }
            Sprite s = new Sprite();
            s.m_Texture = texture;
            s.m_Rect = rect;
            s.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.m_PixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit;
            s.m_Border = border;
            s.m_MeshType = meshType;
            EngineLoop.RegisterAsset(s);
            return s;
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public Texture2D associatedAlphaSplitTexture
        {
            get { return null; }
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        public Rect textureRect
        {
            get { return m_Rect; }
        }

        public Vector2 textureRectOffset
        {
            get { return Vector2.zero; }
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

        /// <summary>Left, bottom, right, top borders in pixels (9-slicing).</summary>
        public Vector4 border
        {
            get { return m_Border; }
        }

        public bool packed
        {
            get { return m_Packed; }
        }

        public SpritePackingMode packingMode
        {
            get { return m_PackingMode; }
        }

        public SpritePackingRotation packingRotation
        {
            get { return SpritePackingRotation.None; }
        }

        /// <summary>The sprite's box in its own units, the pivot at the origin.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 center = (m_Rect.size * 0.5f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0.2f));
            }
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
