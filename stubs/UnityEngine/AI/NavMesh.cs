// Stand-in for UnityEngine.AI.NavMesh (engine stand-in): there is no navmesh data, so every point is
// taken as walkable: SamplePosition succeeds at the point given.
namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }
}
