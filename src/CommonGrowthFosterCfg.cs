/// <summary>
/// Row of the growth foster table; the loader indexes rows by ID, then JieNum.
/// </summary>
public class CommonGrowthFosterCfg
{
    public int ID;
    public int UpgradeType;
    public int Level;
    public int UpgradeExp;
    public int ConsumeID;
    public int PropID;
    public int JieNum;
    public int StarNum;
    public int ConsumeItem;
    public float MaxCount;
}
