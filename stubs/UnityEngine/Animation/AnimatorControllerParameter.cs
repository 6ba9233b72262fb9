// Stand-in for UnityEngine.AnimatorControllerParameter (engine stand-in).
namespace UnityEngine
{
    public class AnimatorControllerParameter
    {
    }
}
