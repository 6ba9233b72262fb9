// Stand-in for UnityEngine.Collider (engine stand-in): a shape rays can hit, unless it is a trigger.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>Distance along the ray to where it enters the shape, or false when it misses.</summary>
        internal abstract bool Intersect(Ray ray, out float distance);
    }
}
