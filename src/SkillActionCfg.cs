/// <summary>
/// skill_action_cfg.xml row: the animation clips (up to five, "folder/clip") a skill plays.
/// </summary>
public class SkillActionCfg
{
    public int ID;
    public string Action0;
    public string Action1;
    public string Action2;
    public string Action3;
    public string Action4;
}
