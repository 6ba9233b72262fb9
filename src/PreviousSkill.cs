/// <summary>
/// The last skill an entity started and when (Time.time); the normal-attack combo reads it.
/// </summary>
public struct PreviousSkill
{
    public int skillID;
    public float skillTime;
}
