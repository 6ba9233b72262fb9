// Stand-in for UnityEngine.Physics (engine stand-in): rays against the active, enabled, non-trigger
// colliders in the loaded scenes, by plain geometry.
using StandIn;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (Object o in SceneRegistry.FindObjectsOfType(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                float distance;
                // Triggers are always skipped here, unlike Unity, where rays hit trigger colliders
                // by default (Physics.queriesHitTriggers starts true).
                if (!c.enabled || c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.Intersect(ray, out distance))
                {
                    continue;
                }
                if (distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(distance), distance = distance };
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }
    }
}
