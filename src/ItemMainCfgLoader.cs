using System;
using System.Collections.Generic;

/// <summary>
/// Items by id (Exported/item_main_cfg.xml); null for an unknown id.
/// </summary>
public class ItemMainCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, ItemMainCfg> m_data = new Dictionary<int, ItemMainCfg>();

    protected override void OnLoad()
    {
        ReadConfig<ItemMainCfg>("Exported/item_main_cfg.xml", new Action<ItemMainCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(ItemMainCfg row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public ItemMainCfg GetValue(int id)
    {
        ItemMainCfg cfg = null;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }

    /// <summary>
    /// The item of that type with the highest NeedLevel not above level (the best one usable),
    /// or null.
    /// </summary>
    public ItemMainCfg FindItemByTypeMaxLevel(int type, int level)
    {
        ItemMainCfg best = null;
        foreach (ItemMainCfg cfg in m_data.Values)
        {
            if (cfg.Type == type && cfg.NeedLevel <= level && (best == null || cfg.NeedLevel > best.NeedLevel))
            {
                best = cfg;
            }
        }
        return best;
    }
}
