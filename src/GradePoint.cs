/// <summary>
/// grade_point_cfg.xml row: a battle-royale rank and the points (NGPoint) that rank reaches up to.
/// </summary>
public class GradePoint
{
    public int ID;
    public int NGPoint;
}
