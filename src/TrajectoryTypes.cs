/// <summary>
/// Path shape of a trajectory; each has its own parameter class in TrajectoryCfgLoader.lua.cs.
/// </summary>
public enum TrajectoryTypes
{
    Line,
    Parabola,
    Bezier,
    CatmullRom,
}
