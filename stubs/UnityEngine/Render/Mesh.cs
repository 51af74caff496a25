// Stand-in for Unity's Mesh and MeshFilter: vertex data kept in memory, with real normals and bounds;
// nothing is uploaded or drawn. Array getters return copies, as in Unity.
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        int[] m_Triangles = new int[0];

        public Mesh() { }

        /// A copy for MeshFilter.mesh, named "<name> Instance" as in Unity.
        internal Mesh(Mesh source)
        {
            name = source.name + " Instance";
            m_Vertices = (Vector3[])source.m_Vertices.Clone();
            m_Normals = (Vector3[])source.m_Normals.Clone();
            m_UV = (Vector2[])source.m_UV.Clone();
            m_Triangles = (int[])source.m_Triangles.Clone();
            bounds = source.bounds;
        }

        public int vertexCount => m_Vertices.Length;
        public Bounds bounds { get; set; }

        /// A new vertex count keeps the other channels, cut or padded with zeros; fewer vertices than
        /// the triangles use is refused with an error, as in Unity.
        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set
            {
                value ??= new Vector3[0];
                foreach (int i in m_Triangles)
                {
                    if (i >= value.Length)
                    {
                        Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
                        return;
                    }
                }
                if (m_Normals.Length > 0) Array.Resize(ref m_Normals, value.Length);
                if (m_UV.Length > 0) Array.Resize(ref m_UV, value.Length);
                m_Vertices = (Vector3[])value.Clone();
            }
        }

        public Vector3[] normals => (Vector3[])m_Normals.Clone();

        public Vector2[] uv
        {
            get => (Vector2[])m_UV.Clone();
            set { if (Fits(value, "uv")) m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        /// Setting triangles also recalculates the bounds, as in Unity.
        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            set
            {
                value ??= new int[0];
                if (value.Length % 3 != 0)
                {
                    Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                    return;
                }
                foreach (int i in value)
                {
                    if (i < 0 || i >= m_Vertices.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                        return;
                    }
                }
                m_Triangles = (int[])value.Clone();
                RecalculateBounds();
            }
        }

        bool Fits(Array value, string channel)
        {
            if (value == null || value.Length == 0 || value.Length == m_Vertices.Length) return true;
            Debug.LogError($"Mesh.{channel} is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
            return false;
        }

        /// Each vertex gets the normalised sum of the (area-weighted) normals of the triangles using it.
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++)
            {
                float len = n[i].magnitude;
                n[i] = len > 1e-12f ? n[i] / len : Vector3.zero;
            }
            m_Normals = n;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices)
            {
                min = new Vector3(MathF.Min(min.x, v.x), MathF.Min(min.y, v.y), MathF.Min(min.z, v.z));
                max = new Vector3(MathF.Max(max.x, v.x), MathF.Max(max.y, v.y), MathF.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        // Whether m_Mesh is this filter's own instance (made by the mesh getter or given to the setter).
        [NonSerialized] bool m_Owned;

        /// This filter's own mesh: a shared mesh is copied once on first access, as in Unity, so edits
        /// do not reach other objects using it; with none, an empty mesh is made.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) m_Mesh = new Mesh();
                else if (!m_Owned) m_Mesh = new Mesh(m_Mesh);
                m_Owned = true;
                return m_Mesh;
            }
            set { m_Mesh = value; m_Owned = true; }
        }
    }
}
