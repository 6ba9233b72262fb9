/// <summary>
/// A skill's area shape (SkillMainCfg.Shape): no area, one target, a ball, a cylinder, a box in
/// front of the caster, a fan.
/// </summary>
public enum SPHERE_SHAPE
{
    SPHERE_SHAPE_NONE = 0,
    SPHERE_SHAPE_SINGLE = 1,
    SPHERE_SHAPE_BALL = 2,
    SPHERE_SHAPE_CYLINDER = 3,
    SPHERE_SHAPE_BOX = 4,
    SPHERE_SHAPE_FAN = 5,
}
