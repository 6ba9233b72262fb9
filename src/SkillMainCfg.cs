/// <summary>
/// skill_main_cfg.xml row: one skill's kind, reach, cooldown and look.
/// </summary>
public class SkillMainCfg
{
    public int ID;
    /// <summary>0 = normal attack, 6 = cast without a target.</summary>
    public int SkillStyle;
    /// <summary>Cast as SkillFightType; 0 needs a hostile target.</summary>
    public int FightStyle;
    public int TargetAttackType;
    /// <summary>Area shape, as SPHERE_SHAPE.</summary>
    public int Shape;
    /// <summary>Reach of the skill.</summary>
    public float ShapeX;
    /// <summary>0 casts even when the target is out of reach.</summary>
    public int CheckDistance;
    public int CantMove;
    public int BreakLevel;
    public int CoolDownCategory;
    public float CoolDownTime;
    public int SkillEffect;
    public int NoFootSound;
    /// <summary>"r,g,b[,a]" tint of the caster while casting.</summary>
    public string EntityColor;
    /// <summary>Effect IDs played at the cast, ','-separated.</summary>
    public string Effect;
    public string BindPoint;
    public string SkillIcon;
}
