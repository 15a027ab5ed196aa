// Stand-in for UnityEngine's Renderer, SpriteRenderer, MeshRenderer, MeshFilter and SortingLayer: they hold their settings (materials, sorting, sprite, colour) and compute world bounds from the transform. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>The project's sorting layers: "Default" is id 0; a name not seen before gets the next id and the next place.</summary>
    public struct SortingLayer
    {
        private static readonly List<string> s_Names = new List<string> { "Default" };

        private int m_Id;

        public int id
        {
            get { return m_Id; }
        }

        public string name
        {
            get { return IDToName(m_Id); }
        }

        public int value
        {
            get { return GetLayerValueFromID(m_Id); }
        }

        public static SortingLayer[] layers
        {
            get { return Enumerable.Range(0, s_Names.Count).Select(i => new SortingLayer { m_Id = i }).ToArray(); }
        }

        public static int NameToID(string name)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            int i = s_Names.IndexOf(name);
            if (i < 0)
            {
                s_Names.Add(name);
                i = s_Names.Count - 1;
            }
            return i;
        }

        public static string IDToName(int id)
        {
            return id >= 0 && id < s_Names.Count ? s_Names[id] : "<unknown layer>";
        }

        public static int GetLayerValueFromID(int id)
        {
            return id >= 0 && id < s_Names.Count ? id : 0;
        }

        public static int GetLayerValueFromName(string name)
        {
            return GetLayerValueFromID(NameToID(name));
        }

        public static bool IsValid(int id)
        {
            return id >= 0 && id < s_Names.Count;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private int m_SortingLayerID;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private ShadowCastingMode m_CastShadows = ShadowCastingMode.On;
        [SerializeField] private bool m_ReceiveShadows = true;
        [NonSerialized] private readonly HashSet<Material> m_Instances = new HashSet<Material>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>Seen by some camera in Unity; here: enabled on an active object.</summary>
        public bool isVisible
        {
            get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = value; }
        }

        public string sortingLayerName
        {
            get { return SortingLayer.IDToName(m_SortingLayerID); }
            set { m_SortingLayerID = SortingLayer.NameToID(value); }
        }

        public ShadowCastingMode shadowCastingMode
        {
            get { return m_CastShadows; }
            set { m_CastShadows = value; }
        }

        public bool receiveShadows
        {
            get { return m_ReceiveShadows; }
            set { m_ReceiveShadows = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>This renderer's own copy of its first material, made on first use, as Unity's.</summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) return null;
                m_Materials[0] = Own(m_Materials[0]);
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) m_Materials[i] = Own(m_Materials[i]);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        private Material Own(Material m)
        {
            if (m == null || m_Instances.Contains(m)) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            m_Instances.Add(copy);
            return copy;
        }

        /// <summary>The drawn box in the object's own space.</summary>
        public virtual Bounds localBounds
        {
            get { return new Bounds(); }
        }

        /// <summary>The world-space box around localBounds.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local = localBounds;
                Transform t = transform;
                if (t == null) return local;
                Vector3 min = local.min;
                Vector3 max = local.max;
                Bounds result = new Bounds(t.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                    result.Encapsulate(t.TransformPoint(corner));
                }
                return result;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_FlipX;
        [SerializeField] private bool m_FlipY;
        [SerializeField] private SpriteDrawMode m_DrawMode = SpriteDrawMode.Simple;
        [SerializeField] private Vector2 m_Size = Vector2.one;
        [SerializeField] private SpriteMaskInteraction m_MaskInteraction = SpriteMaskInteraction.None;

        private static Material s_Default;

        public SpriteRenderer()
        {
            sharedMaterial = DefaultMaterial;
        }

        private static Material DefaultMaterial
        {
            get
            {
                if (!s_Default) s_Default = new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
                return s_Default;
            }
        }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                if (value != null && m_DrawMode == SpriteDrawMode.Simple)
                {
                    Vector3 s = value.bounds.size;
                    m_Size = new Vector2(s.x, s.y);
                }
            }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public bool flipX
        {
            get { return m_FlipX; }
            set { m_FlipX = value; }
        }

        public bool flipY
        {
            get { return m_FlipY; }
            set { m_FlipY = value; }
        }

        public SpriteDrawMode drawMode
        {
            get { return m_DrawMode; }
            set { m_DrawMode = value; }
        }

        /// <summary>The drawn size in units (used by sliced and tiled sprites).</summary>
        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public SpriteMaskInteraction maskInteraction
        {
            get { return m_MaskInteraction; }
            set { m_MaskInteraction = value; }
        }

        public override Bounds localBounds
        {
            get
            {
                if (m_Sprite == null) return new Bounds();
                Bounds b = m_Sprite.bounds;
                Vector3 c = b.center;
                Vector3 s = b.size;
                if (m_DrawMode != SpriteDrawMode.Simple)
                {
                    // Sliced and tiled sprites keep the pivot at the same place of the new size.
                    Vector2 pivot = new Vector2(m_Sprite.pivot.x / m_Sprite.rect.width, m_Sprite.pivot.y / m_Sprite.rect.height);
                    s = new Vector3(m_Size.x, m_Size.y, s.z);
                    c = new Vector3((0.5f - pivot.x) * m_Size.x, (0.5f - pivot.y) * m_Size.y, c.z);
                }
                if (m_FlipX) c.x = -c.x;
                if (m_FlipY) c.y = -c.y;
                return new Bounds(c, s);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        public override Bounds localBounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                return filter != null && filter.sharedMesh != null ? filter.sharedMesh.bounds : new Bounds();
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        [NonSerialized] private Mesh m_Instance;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        /// <summary>This filter's own copy of its mesh, made on first use (a new empty mesh when there is none), as Unity's.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    m_Instance = m_Mesh;
                }
                else if (!ReferenceEquals(m_Mesh, m_Instance))
                {
                    Mesh copy = Instantiate(m_Mesh);
                    copy.name = m_Mesh.name + " Instance";
                    m_Mesh = copy;
                    m_Instance = copy;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                m_Instance = value;
            }
        }
    }
}
