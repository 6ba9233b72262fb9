/*
 * Defines parameter holders for line, parabola, Bezier and Catmull-Rom trajectories, with default
 * speeds and control points, plus the config row that pairs a trajectory type with its parameters.
 */
using UnityEngine;

public class TrajectoryLineParams
{
	public float Speed = 1f;
}

public class TrajectoryParabolaParams
{
	public float Speed = 1f;
	public float VAcceleration = -10f; //垂直加速度
}

public class TrajectoryBezierParams
{
	public Vector3 p0;
	public Vector3 p3;
	public float Speed = 1f;
	public Vector3 p1 = Vector3.one;
	public Vector3 p2 = Vector3.one;
}

public class TrajectoryCatmullRomParams
{
	public Vector3 p0;
	public Vector3 p3;
	public float Speed = 1f;
	public Vector3 p1 = Vector3.one;
	public Vector3 p2 = Vector3.one;
	public float tension = 0.5f;
}

public class TrajectoryCfg
{
	public int ID;
	public string Data;
	public TrajectoryTypes trajectoryType;
	/// <summary>
	/// Declared as object, so callers must cast it to a concrete parameter class before use.
	/// </summary>
	public object trajectoryParameters;
}
