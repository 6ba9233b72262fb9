/// <summary>
/// vip_card_cfg.xml row: what a VIP card costs.
/// </summary>
public class VipCardCfg
{
    public int ID;
    public int Spend;
}
