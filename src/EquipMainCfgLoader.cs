/*
 * Fills an id-keyed map from the config rows on load. GetValue looks one id up, GetKeys lists
 * every loaded id, and both see nothing after OnUnload.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Equipment by id (Exported/equip_main_cfg.xml); null for an unknown id.
/// </summary>
public class EquipMainCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, EquipMainCfg> m_data = new Dictionary<int, EquipMainCfg>();

    protected override void OnLoad()
    {
        ReadConfig<EquipMainCfg>("Exported/equip_main_cfg.xml", new Action<EquipMainCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(EquipMainCfg row)
    {
        // When two rows share an ID, the last one read wins.
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public EquipMainCfg GetValue(int id)
    {
        EquipMainCfg cfg = null;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    public IEnumerable<int> GetKeys()
    {
        // This is a live view of the map, so enumerating it while a load or unload changes the map
        // throws.
        return m_data.Keys;
    }
}
