// Stand-in for the engine's meshes: Mesh.vertexBufferCount (this mesh keeps all its vertex data in one stream).
namespace UnityEngine
{
    public sealed partial class Mesh
    {
        public int vertexBufferCount { get { return m_Vertices.Length > 0 ? 1 : 0; } }
    }
}
