// Stand-in for UnityEngine.Mesh: real arrays of vertices, triangles, UVs, colours and normals, with bounds and normals recalculated from them. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        [SerializeField] private Vector3[] m_Vertices = new Vector3[0];
        [SerializeField] private Vector3[] m_Normals = new Vector3[0];
        [SerializeField] private Vector2[] m_UV = new Vector2[0];
        [SerializeField] private Vector2[] m_UV2 = new Vector2[0];
        [SerializeField] private Color[] m_Colors = new Color[0];
        [SerializeField] private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        [SerializeField] private Bounds m_Bounds;

        public Mesh()
        {
            EngineLoop.RegisterAsset(this);
        }

        public int vertexCount
        {
            get { return m_Vertices.Length; }
        }

        public int subMeshCount
        {
            get { return m_SubMeshes.Count; }
            set
            {
                int n = Math.Max(1, value);
                while (m_SubMeshes.Count < n) m_SubMeshes.Add(new int[0]);
                if (m_SubMeshes.Count > n) m_SubMeshes.RemoveRange(n, m_SubMeshes.Count - n);
            }
        }

        public Bounds bounds
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }

        /// <summary>A copy of the vertices, as Unity returns.</summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])m_Normals.Clone(); }
            set { m_Normals = CheckLength(value); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_UV.Clone(); }
            set { m_UV = CheckLength(value); }
        }

        public Vector2[] uv2
        {
            get { return (Vector2[])m_UV2.Clone(); }
            set { m_UV2 = CheckLength(value); }
        }

        public Color[] colors
        {
            get { return (Color[])m_Colors.Clone(); }
            set { m_Colors = CheckLength(value); }
        }

        public Color32[] colors32
        {
            get { return m_Colors.Select(c => (Color32)c).ToArray(); }
            set { m_Colors = CheckLength(value == null ? null : value.Select(c => (Color)c).ToArray()); }
        }

        /// <summary>All submeshes' indices, one after another.</summary>
        public int[] triangles
        {
            get { return m_SubMeshes.SelectMany(t => t).ToArray(); }
            set
            {
                subMeshCount = 1;
                SetTriangles(value, 0);
            }
        }

        private T[] CheckLength<T>(T[] value)
        {
            if (value == null || value.Length == 0) return new T[0];
            if (value.Length != m_Vertices.Length)
            {
                Debug.LogError("Mesh.uv/colors/normals is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                return new T[0];
            }
            return (T[])value.Clone();
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            vertices = inVertices == null ? null : inVertices.ToArray();
        }

        public void SetVertices(Vector3[] inVertices)
        {
            vertices = inVertices;
        }

        public void GetVertices(List<Vector3> vertices)
        {
            vertices.Clear();
            vertices.AddRange(m_Vertices);
        }

        public void SetNormals(List<Vector3> inNormals)
        {
            normals = inNormals == null ? null : inNormals.ToArray();
        }

        public void SetColors(List<Color> inColors)
        {
            colors = inColors == null ? null : inColors.ToArray();
        }

        public void SetColors(List<Color32> inColors)
        {
            colors32 = inColors == null ? null : inColors.ToArray();
        }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
            Vector2[] arr = uvs == null ? null : uvs.ToArray();
            if (channel == 0) uv = arr;
            else if (channel == 1) uv2 = arr;
        }

        public void GetUVs(int channel, List<Vector2> uvs)
        {
            uvs.Clear();
            uvs.AddRange(channel == 0 ? m_UV : channel == 1 ? m_UV2 : new Vector2[0]);
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            SetTriangles(triangles, submesh, true);
        }

        public void SetTriangles(int[] triangles, int submesh, bool calculateBounds)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Count)
            {
                throw new IndexOutOfRangeException("Failed setting triangles. Submesh index is out of bounds.");
            }
            int[] t = triangles == null ? new int[0] : (int[])triangles.Clone();
            if (t.Length % 3 != 0 || t.Any(i => i < 0 || i >= m_Vertices.Length))
            {
                Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices or the count is not a multiple of 3.");
                return;
            }
            m_SubMeshes[submesh] = t;
            if (calculateBounds) RecalculateBounds();
        }

        public void SetTriangles(List<int> triangles, int submesh)
        {
            SetTriangles(triangles == null ? null : triangles.ToArray(), submesh, true);
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])m_SubMeshes[submesh].Clone();
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_UV = new Vector2[0];
            m_UV2 = new Vector2[0];
            m_Colors = new Color[0];
            for (int i = 0; i < m_SubMeshes.Count; i++) m_SubMeshes[i] = new int[0];
            m_Bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                m_Bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            for (int i = 1; i < m_Vertices.Length; i++) b.Encapsulate(m_Vertices[i]);
            m_Bounds = b;
        }

        /// <summary>Each vertex normal is the normalised sum of the face normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_Vertices.Length];
            foreach (int[] tris in m_SubMeshes)
            {
                for (int i = 0; i + 2 < tris.Length; i += 3)
                {
                    Vector3 a = m_Vertices[tris[i]];
                    Vector3 b = m_Vertices[tris[i + 1]];
                    Vector3 c = m_Vertices[tris[i + 2]];
                    Vector3 face = Vector3.Cross(b - a, c - a);
                    n[tris[i]] += face;
                    n[tris[i + 1]] += face;
                    n[tris[i + 2]] += face;
                }
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        public void MarkDynamic()
        {
        }
    }
}
