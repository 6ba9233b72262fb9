// Stand-in for UnityEngine.AnimationClip (engine stand-in): a named clip with a length in seconds.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }
}
