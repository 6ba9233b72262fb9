// Stand-in for UnityEngine.SkinnedMeshRenderer (engine stand-in): the mesh and the bones it is bound to.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Transform[] bones { get; set; } = new Transform[0];
        public Mesh sharedMesh { get; set; }
    }
}
