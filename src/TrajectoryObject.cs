using System;
using UnityEngine;

/// <summary>
/// A projectile in flight: flies in a straight line at a fixed speed toward a point or a moving
/// transform, faces where it flies, and calls onArrive once on reaching it. It stays where it
/// arrived until Stop.
/// </summary>
public class TrajectoryObject : MonoBehaviour
{
    public const float SPEED = 10f;

    public int TrajectoryID { get; private set; }
    public Vector3 Position { get { return transform.position; } }
    public Quaternion Rotation { get { return transform.rotation; } }
    public Transform Transform { get { return transform; } }

    /// <summary>
    /// Seconds of flight left at the fixed speed; 0 once arrived.
    /// </summary>
    public float TimeRemain { get { return arrived ? 0f : (Destination - transform.position).magnitude / SPEED; } }

    private Transform target;
    private Vector3 destination;
    private Action onArrive;
    private bool arrived;

    public void Launch(int trajectoryID, Vector3 from, Transform target, Vector3 destination, Action onArrive)
    {
        TrajectoryID = trajectoryID;
        transform.position = from;
        this.target = target;
        this.destination = destination;
        this.onArrive = onArrive;
        Face(Destination - from);
    }

    private Vector3 Destination
    {
        get { return target != null ? target.position : destination; }
    }

    void Update()
    {
        if (arrived)
        {
            return;
        }

        Vector3 toGo = Destination - transform.position;
        float step = SPEED * Time.deltaTime;
        if (toGo.magnitude > step)
        {
            Face(toGo);
            transform.position += toGo.normalized * step;
            return;
        }

        transform.position = Destination;
        arrived = true;
        if (onArrive != null)
        {
            onArrive();
        }
    }

    private void Face(Vector3 dir)
    {
        if (dir != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
        }
    }

    public void Stop()
    {
        Destroy(gameObject);
    }
}
