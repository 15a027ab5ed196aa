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
        private float m_ReferencePixelsPerUnit = 100f;
        private int m_SortingOrder;

        public RenderMode renderMode
        {
            get { return m_RenderMode; }
            set { m_RenderMode = value; }
        }

        public Camera worldCamera { get; set; }

        public bool overrideSorting { get; set; }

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

        /// <summary>The frame loop calls this once a frame, where the canvases would render.</summary>
        internal static void SendWillRenderCanvases()
        {
            willRenderCanvases?.Invoke();
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }

    /// <summary>
    /// Receives what a Graphic would draw: its material, texture and the built mesh. Nothing
    /// is drawn from it.
    /// </summary>
    public sealed class CanvasRenderer : Component
    {
        [System.NonSerialized]
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        [System.NonSerialized]
        private readonly List<int> m_Indices = new List<int>();

        [System.NonSerialized]
        private Material m_Material;

        [System.NonSerialized]
        private Texture m_Texture;

        public bool cull { get; set; }

        public void SetMaterial(Material material, int index)
        {
            m_Material = material;
        }

        public void SetTexture(Texture texture)
        {
            m_Texture = texture;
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
