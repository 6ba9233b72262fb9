/// <summary>
/// Where a skill area (an "object_set_sphere" rule node's "center") is centred: on the caster, on
/// its target, or on the point the skill was aimed at.
/// </summary>
public enum SPHERE_CENTER
{
    SPHERE_CENTER_SELF = 0,
    SPHERE_CENTER_TARGET = 1,
    SPHERE_CENTER_AREA = 2,
}
