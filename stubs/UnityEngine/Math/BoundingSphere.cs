// Stand-in for UnityEngine.BoundingSphere (engine stand-in): a centre and a radius.
namespace UnityEngine
{
    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
    }
}
