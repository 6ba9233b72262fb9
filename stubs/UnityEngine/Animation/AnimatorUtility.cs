// Stand-in for UnityEngine.AnimatorUtility (engine stand-in): the bone hierarchy stays as it is, as
// nothing is skinned here.
namespace UnityEngine
{
    public static class AnimatorUtility
    {
        public static void OptimizeTransformHierarchy(GameObject go, string[] exposedTransforms) { }
        public static void DeoptimizeTransformHierarchy(GameObject go) { }
    }
}
