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

    /// <summary>
    /// Adds the item a "RuleItem" rule describes, its fields read from the rule's attributes of
    /// the same names; a row of the table with that id is kept.
    /// </summary>
    public void AddConfigByConfig(RuleCfg rule)
    {
        if (m_data.ContainsKey(rule.ID))
        {
            return;
        }
        ItemMainCfg cfg = new ItemMainCfg();
        foreach (System.Reflection.FieldInfo field in typeof(ItemMainCfg).GetFields())
        {
            string value = rule.GetProp(field.Name);
            if (!string.IsNullOrEmpty(value))
            {
                field.SetValue(cfg, Convert.ChangeType(value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        cfg.ID = rule.ID;
        cfg.Script = rule.Script;
        m_data[cfg.ID] = cfg;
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
