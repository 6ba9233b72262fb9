using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Paths over the walkable ground for automatic moves, and snapping a point onto it.
/// </summary>
public class PathFindingManager : MonoBehaviourSingleton<PathFindingManager>
{
    /// <summary>
    /// Fills path with the waypoints from start to end, start first; false when there is none.
    /// </summary>
    public static bool CalculatePath(Vector3 start, Vector3 end, ref List<Vector3> path)
    {
        ABPath abPath = ABPath.Construct(start, end);
        path.Clear();
        if (abPath.error || abPath.vectorPath.Count == 0)
        {
            return false;
        }
        path.AddRange(abPath.vectorPath);
        return true;
    }

    /// <summary>
    /// The nearest walkable point within maxDistance; false (and the point unchanged) when none.
    /// </summary>
    public static bool SamplePosition(Vector3 position, out Vector3 result, float maxDistance)
    {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(position, out hit, maxDistance, NavMesh.AllAreas))
        {
            result = hit.position;
            return true;
        }
        result = position;
        return false;
    }
}
