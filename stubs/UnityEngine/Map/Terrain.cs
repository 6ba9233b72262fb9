// Stand-in for UnityEngine.Terrain (engine stand-in): a component with nothing to draw.
namespace UnityEngine
{
    public class Terrain : Behaviour
    {
    }
}
