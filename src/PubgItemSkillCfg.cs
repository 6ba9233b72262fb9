/// <summary>
/// pubg_item_skill_cfg.xml row: the skill a battle-royale item casts when used.
/// </summary>
public class PubgItemSkillCfg
{
    public int ID;
    public int SkillID;
}
