/// <summary>
/// A row of buy_buff_cfg: how often an instance's inspire (bought buff) can be bought.
/// </summary>
public class BuyBuffCfg
{
    public int ID;
    public int NumLimit;
}
