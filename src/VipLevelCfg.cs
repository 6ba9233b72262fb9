/// <summary>
/// vip_level_cfg.xml row: the experience a VIP level needs, its growth and its deduction.
/// </summary>
public class VipLevelCfg
{
    public int ID;
    public int Level;
    public int EXP;
    public int Grow;
    public int Reduce;
}
