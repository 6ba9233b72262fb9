// Stand-in for the A* Pathfinding Project's point-to-point path (Pathfinding.ABPath): there is
// no navigation graph, so a path is the straight line from start to end.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class ABPath
    {
        public Vector3 startPoint;
        public Vector3 endPoint;
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error;

        public static ABPath Construct(Vector3 start, Vector3 end)
        {
            ABPath path = new ABPath { startPoint = start, endPoint = end };
            path.vectorPath.Add(start);
            path.vectorPath.Add(end);
            return path;
        }
    }
}
