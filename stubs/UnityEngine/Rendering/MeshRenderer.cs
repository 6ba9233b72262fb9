// Stand-in for UnityEngine.MeshRenderer (engine stand-in).
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
