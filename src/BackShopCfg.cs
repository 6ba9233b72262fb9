/// <summary>
/// back_shop_cfg.xml row: the store entry (ID) that sells an item when it runs out, and how many
/// one purchase buys.
/// </summary>
public class BackShopCfg
{
    public int ID;
    public int ItemID;
    public int Number;
}
