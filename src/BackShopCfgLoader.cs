using System.Collections.Generic;

/// <summary>
/// Store entries for buying items on the spot, keyed by the item they sell.
/// </summary>
public class BackShopCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, BackShopCfg> m_byItem = new Dictionary<int, BackShopCfg>();

    protected override void OnLoad()
    {
        ReadConfig<BackShopCfg>("Exported/back_shop_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(BackShopCfg row)
    {
        m_byItem[row.ItemID] = row;
    }

    protected override void OnUnload()
    {
        m_byItem.Clear();
    }

    /// <summary>
    /// The entry selling the item, or null when no entry sells it.
    /// </summary>
    public BackShopCfg GetStoreID(int itemId)
    {
        BackShopCfg data;
        m_byItem.TryGetValue(itemId, out data);
        return data;
    }
}
