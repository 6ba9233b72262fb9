/// <summary>
/// Growth upgrade row keyed by ID and Level; a nonzero Skill marks a skill unlock.
/// </summary>
public class CommonGrowthUpgradeCfg
{
    public int ID;
    public int UpgradeType;
    public int Level;
    public int UpgradeExp;
    public int ConsumeID;
    public int PropID;
    public int JieNum;
    public int StarNum;
    public int MaxCount;
    public int MaxLevel;
    public int Skill;
}
