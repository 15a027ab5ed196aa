// Stand-in for UnityEngine's Canvas, CanvasGroup and CanvasRenderer: components that hold their values; the canvas update (layout, then meshes) runs when the canvases would render.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        /// <summary>Raised before the canvases render: the UI runs its pending layout and mesh rebuilds then.</summary>
        public static event WillRenderCanvases willRenderCanvases;
        private float m_ReferencePixelsPerUnit = 100f;

        public float referencePixelsPerUnit
        {
            get { return m_ReferencePixelsPerUnit; }
            set { m_ReferencePixelsPerUnit = value; }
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
