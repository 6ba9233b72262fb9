// Stand-in for UnityEngine.SphereCollider (engine stand-in): a sphere around the object's position.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 toCentre = transform.position - ray.origin;
            float along = Vector3.Dot(toCentre, ray.direction);
            float offSquared = toCentre.sqrMagnitude - along * along;
            float r = radius * Mathf.Max(Mathf.Abs(transform.lossyScale.x), Mathf.Max(Mathf.Abs(transform.lossyScale.y), Mathf.Abs(transform.lossyScale.z)));
            distance = 0f;
            if (offSquared > r * r)
            {
                return false;
            }
            float half = Mathf.Sqrt(r * r - offSquared);
            // A ray starting inside the sphere hits its far side here, whereas Unity's raycasts
            // skip colliders around their origin.
            distance = along - half >= 0 ? along - half : along + half;
            return distance >= 0;
        }
    }
}
