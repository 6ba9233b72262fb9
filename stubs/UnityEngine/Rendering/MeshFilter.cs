// Stand-in for UnityEngine.MeshFilter (engine stand-in): holds the mesh.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}
