using System.Collections.Generic;

/// <summary>
/// The inspire (bought buff) rows of buy_buff_cfg, keyed by ID; row 0 holds the purchase limit.
/// </summary>
public class BuyBuffLoader : ConfigLoaderBase
{
    private Dictionary<int, BuyBuffCfg> m_data = new Dictionary<int, BuyBuffCfg>();

    protected override void OnLoad()
    {
        ReadConfig<BuyBuffCfg>("Exported/buy_buff_cfg.xml", OnReadRow);
    }

    private void OnReadRow(BuyBuffCfg cfg)
    {
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an unknown ID.
    /// </summary>
    public BuyBuffCfg GetConfig(int id)
    {
        BuyBuffCfg cfg;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    /// <summary>
    /// The limit of row 0, 0 without it.
    /// </summary>
    public int GetLimitNum()
    {
        BuyBuffCfg cfg = GetConfig(0);
        return cfg == null ? 0 : cfg.NumLimit;
    }
}
