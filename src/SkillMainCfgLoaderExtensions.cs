using UnityEngine;

/// <summary>
/// Skill-table questions that need entities (kept apart so the loader builds without them).
/// </summary>
public static class SkillMainCfgLoaderExtensions
{
    /// <summary>
    /// Whether target is within the skill's reach (ShapeX) of self, measured on the ground between
    /// their positions, plus the target's radius. False for an unknown skill or a missing entity.
    /// </summary>
    public static bool CheckSkillSphere(this SkillMainCfgLoader loader, BaseEntity self, BaseEntity target, int id)
    {
        SkillMainCfg data = loader.GetValue(id);
        if (data == null || self == null || target == null)
        {
            return false;
        }
        Vector3 offset = target.Position - self.Position;
        offset.y = 0;
        return offset.magnitude <= data.ShapeX + target.Radius;
    }
}
