// Stand-in for the engine's meshes: Mesh (vertex data kept, combined for real), CombineInstance, MeshFilter.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public sealed partial class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private int[] m_Triangles = new int[0];
        private Vector2[] m_UV = new Vector2[0];
        private Vector2[] m_UV2 = new Vector2[0];

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
        /// <summary>
        /// Indices are stored unchecked here, while the engine rejects triangles that point past
        /// the vertex count.
        /// </summary>
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = (Vector2[])value.Clone(); } }
        public Vector2[] uv2 { get { return (Vector2[])m_UV2.Clone(); } set { m_UV2 = (Vector2[])value.Clone(); } }
        public int vertexCount { get { return m_Vertices.Length; } }

        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            m_Triangles = new int[0];
            m_UV = new Vector2[0];
            m_UV2 = new Vector2[0];
        }

        public void Clear()
        {
            Clear(true);
        }

        // Appends each mesh's vertices moved by its matrix, its triangles re-indexed, and its uvs.
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Vector2> uv = new List<Vector2>();
            List<Vector2> uv2 = new List<Vector2>();
            foreach (CombineInstance c in combine)
            {
                if (c.mesh == null)
                {
                    continue;
                }
                int start = vertices.Count;
                foreach (Vector3 v in c.mesh.m_Vertices)
                {
                    // This mesh holds none of the engine's normals, tangents or colours, so a
                    // combine carries only positions, triangles and the two uv sets.
                    vertices.Add(c.transform.MultiplyPoint(v));
                }
                foreach (int t in c.mesh.m_Triangles)
                {
                    triangles.Add(start + t);
                }
                for (int i = 0; i < c.mesh.m_Vertices.Length; i++)
                {
                    uv.Add(i < c.mesh.m_UV.Length ? c.mesh.m_UV[i] : Vector2.zero);
                    uv2.Add(i < c.mesh.m_UV2.Length ? c.mesh.m_UV2[i] : Vector2.zero);
                }
            }
            m_Vertices = vertices.ToArray();
            m_Triangles = triangles.ToArray();
            m_UV = uv.ToArray();
            m_UV2 = uv2.ToArray();
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;
        private bool m_Own;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Own = false; } }

        // The first read of mesh gives this filter its own copy of the shared mesh, as the engine does.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh != null && !m_Own)
                {
                    Mesh copy = new Mesh { name = m_Mesh.name + " Instance", vertices = m_Mesh.vertices, triangles = m_Mesh.triangles, uv = m_Mesh.uv, uv2 = m_Mesh.uv2 };
                    m_Mesh = copy;
                    m_Own = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Own = value != null; }
        }
    }
}
