// Stand-in for UnityEngine.ControllerColliderHit (engine stand-in).
namespace UnityEngine
{
    public class ControllerColliderHit
    {
    }
}
