// Stand-in for UnityEngine.RaycastHit (engine stand-in).
namespace UnityEngine
{
    /// <summary>
    /// Holds only collider, point and distance; Unity's RaycastHit also gives normal, transform and
    /// more.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }
}
