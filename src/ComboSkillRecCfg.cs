/// <summary>
/// combo_skill_rec.xml row: one row of an NPC's default "combo_skill_rec" record (column 0 the
/// combo step, column 1 the skill ID); rows with the same ID make one record.
/// </summary>
public class ComboSkillRecCfg
{
    public string ID;
    public int Step;
    public int SkillID;
}
