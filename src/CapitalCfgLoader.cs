/*
 * Each row is stored under its ID.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Currencies by id (Exported/capital_cfg.xml); null for an unknown id.
/// </summary>
public class CapitalCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, CapitalCfg> m_data = new Dictionary<int, CapitalCfg>();

    protected override void OnLoad()
    {
        ReadConfig<CapitalCfg>("Exported/capital_cfg.xml", new Action<CapitalCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(CapitalCfg row)
    {
        // A later row with the same ID replaces the earlier one.
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public CapitalCfg GetValue(int id)
    {
        CapitalCfg cfg = null;
        // On a miss TryGetValue leaves null, which is returned.
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }
}
