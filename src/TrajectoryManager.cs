/*
 * Starts projectiles. Each Play overload goes through Launch, which creates a new GameObject named
 * after the trajectory id, adds a TrajectoryObject and launches it from `from`. The caller gets
 * that object back and removes it with Stop, since it stays where it arrived.
 */
using System;
using UnityEngine;

/// <summary>
/// Launches projectiles (TrajectoryObject) by trajectory id, from a point to a point or to a
/// moving transform.
/// </summary>
public class TrajectoryManager : MonoBehaviourSingleton<TrajectoryManager>
{
    public static TrajectoryObject Play(int trajectoryID, Vector3 from, Transform target, Action onArrive)
    {
        // With no transform to follow, nothing is created and null is returned; target.position
        // only seeds the destination, which then follows the transform.
        if (target == null)
        {
            return null;
        }
        return Launch(trajectoryID, from, target, target.position, onArrive);
    }

    public static TrajectoryObject Play(int trajectoryID, Vector3 from, Vector3 to, Action onArrive)
    {
        return Launch(trajectoryID, from, null, to, onArrive);
    }

    public static TrajectoryObject Play(int trajectoryID, Vector3 from, Vector3 to)
    {
        return Launch(trajectoryID, from, null, to, null);
    }

    private static TrajectoryObject Launch(int trajectoryID, Vector3 from, Transform target, Vector3 to, Action onArrive)
    {
        GameObject go = new GameObject(string.Format("trajectory_{0}", trajectoryID));
        TrajectoryObject trajectory = go.AddComponent<TrajectoryObject>();
        trajectory.Launch(trajectoryID, from, target, to, onArrive);
        return trajectory;
    }
}
