/// <summary>
/// Equipment growth row; several rows may share one ID.
/// </summary>
public class CommonGrowthEquipCfg
{
    public int ID;
    public int NeedColor;
    public int NeedRank;
    public int NeedStar;
    public int GetEquip;
}
