/// <summary>
/// Row of the growth level table, grouped by UpLevelID and keyed by Level.
/// </summary>
public class CommonGrowthLevelCfg
{
    public int UpLevelID;
    public int Level;
    public string UpgradeExp;
    public int Prop1;
    public int UpProp1;
}
