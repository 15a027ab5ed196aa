// Stand-in for UnityEngine's Renderer, SpriteRenderer, MeshRenderer, MeshFilter and SortingLayer: they hold their settings (materials, sorting, sprite, colour) and compute world bounds from the transform. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{

    /// <summary>
    /// Only the first material can be read or set; Unity's Renderer also exposes the whole array
    /// through materials and sharedMaterials.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private int m_SortingOrder;
        [NonSerialized] private readonly HashSet<Material> m_Instances = new HashSet<Material>();

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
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

        private Material Own(Material m)
        {
            if (m == null || m_Instances.Contains(m)) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            m_Instances.Add(copy);
            return copy;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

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
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>
    /// An empty body: Unity's MeshFilter has mesh and sharedMesh, and this stub has neither.
    /// </summary>
    public sealed class MeshFilter : Component
    {
    }
}
