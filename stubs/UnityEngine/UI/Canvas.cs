// Stand-in for UnityEngine's Canvas, CanvasGroup and CanvasRenderer: components that hold their values; the canvas update (layout, then meshes) runs when the canvases would render.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        /// <summary>Raised before the canvases render: the UI runs its pending layout and mesh rebuilds then.</summary>
        public static event WillRenderCanvases willRenderCanvases;

        private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        private float m_ScaleFactor = 1f;
        private float m_ReferencePixelsPerUnit = 100f;
        private int m_SortingOrder;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera { get; set; }

        public float planeDistance { get; set; } = 100f;

        public bool pixelPerfect { get; set; }

        public bool overrideSorting { get; set; }

        public int sortingLayerID { get; set; }

        public string sortingLayerName { get; set; } = "Default";

        public int targetDisplay { get; set; }

        public float scaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value > 0f ? value : m_ScaleFactor; }
        }

        public float referencePixelsPerUnit
        {
            get { return m_ReferencePixelsPerUnit; }
            set { m_ReferencePixelsPerUnit = value; }
        }

        /// <summary>A nested canvas that does not override sorting draws in its root's order.</summary>
        public int sortingOrder
        {
            get { return isRootCanvas || overrideSorting ? m_SortingOrder : rootCanvas.sortingOrder; }
            set { m_SortingOrder = value; }
        }

        /// <summary>True when no enabled canvas sits above this one.</summary>
        public bool isRootCanvas
        {
            get { return ParentCanvas() == null; }
        }

        /// <summary>The topmost enabled canvas above this one, or this one.</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Canvas c = ParentCanvas(); c != null; c = c.ParentCanvas())
                {
                    root = c;
                }
                return root;
            }
        }

        /// <summary>Order in which root canvases would render: their place among the root canvases.</summary>
        public int renderOrder
        {
            get
            {
                List<Canvas> roots = new List<Canvas>();
                foreach (Canvas c in FindObjectsOfType<Canvas>())
                {
                    if (c.isRootCanvas)
                    {
                        roots.Add(c);
                    }
                }
                roots.Sort((a, b) => a.m_SortingOrder.CompareTo(b.m_SortingOrder));
                return roots.IndexOf(rootCanvas);
            }
        }

        public Rect pixelRect
        {
            get { return new Rect(0f, 0f, Screen.width, Screen.height); }
        }

        private Canvas ParentCanvas()
        {
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.enabled)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Runs the pending layout and mesh rebuilds now.</summary>
        public static void ForceUpdateCanvases()
        {
            SendWillRenderCanvases();
        }

        /// <summary>The frame loop calls this once a frame, where the canvases would render.</summary>
        internal static void SendWillRenderCanvases()
        {
            willRenderCanvases?.Invoke();
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;

        public bool ignoreParentGroups { get; set; }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return blocksRaycasts;
        }
    }

    /// <summary>
    /// Receives what a Graphic would draw: its tint, alpha, material and the built mesh. Nothing
    /// is drawn from it.
    /// </summary>
    public sealed class CanvasRenderer : Component
    {
        [System.NonSerialized]
        private Color m_Color = Color.white;

        [System.NonSerialized]
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        [System.NonSerialized]
        private readonly List<int> m_Indices = new List<int>();

        [System.NonSerialized]
        private Material m_Material;

        [System.NonSerialized]
        private Texture m_Texture;

        public bool cull { get; set; }

        public bool cullTransparentMesh { get; set; }

        public bool hasMoved
        {
            get { return false; }
        }

        public int absoluteDepth
        {
            get { return -1; }
        }

        public int materialCount
        {
            get { return m_Material != null ? 1 : 0; }
        }

        public void SetColor(Color color)
        {
            m_Color = color;
        }

        public Color GetColor()
        {
            return m_Color;
        }

        public void SetAlpha(float alpha)
        {
            m_Color.a = alpha;
        }

        public float GetAlpha()
        {
            return m_Color.a;
        }

        public void SetMaterial(Material material, int index)
        {
            m_Material = material;
        }

        public void SetMaterial(Material material, Texture texture)
        {
            m_Material = material;
            m_Texture = texture;
        }

        public Material GetMaterial()
        {
            return m_Material;
        }

        public Material GetMaterial(int index)
        {
            return m_Material;
        }

        public void SetTexture(Texture texture)
        {
            m_Texture = texture;
        }

        /// <summary>Replaces the mesh with a triangle list, as Unity's (obsolete) SetVertices.</summary>
        public void SetVertices(List<UIVertex> vertices)
        {
            m_Vertices.Clear();
            m_Indices.Clear();
            for (int i = 0; i < vertices.Count; i++)
            {
                m_Vertices.Add(vertices[i]);
                m_Indices.Add(i);
            }
        }

        /// <summary>Takes the mesh a VertexHelper holds.</summary>
        internal void SetMesh(UI.VertexHelper vh)
        {
            vh.GetVertices(m_Vertices);
            vh.GetIndices(m_Indices);
        }

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }
    }
}
