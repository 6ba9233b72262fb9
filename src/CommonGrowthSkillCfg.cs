/// <summary>
/// Skill growth row; several rows may share one ID.
/// </summary>
public class CommonGrowthSkillCfg
{
    public int ID;
    public int NeedColor;
    public int NeedRank;
    public int NeedStar;
    public int NeedItem;
    public int GetSkill;
    public int ReplaceSkill;
}
