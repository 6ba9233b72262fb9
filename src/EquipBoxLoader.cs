/*
 * Fills a map keyed by equipment type from the config rows read on load. GetConfigInfo looks types
 * up in it, and OnUnload empties it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The slot (Pos) of each equipment type (Exported/equip_box_cfg.xml); null for an unknown type.
/// </summary>
public class EquipBoxLoader : ConfigLoaderBase
{
    private Dictionary<string, EquipBox> m_data = new Dictionary<string, EquipBox>();

    protected override void OnLoad()
    {
        ReadConfig<EquipBox>("Exported/equip_box_cfg.xml", new Action<EquipBox>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(EquipBox row)
    {
        // When two rows share an EquipType, the later row replaces the earlier one.
        m_data[row.EquipType] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public EquipBox GetConfigInfo(string equipType)
    {
        EquipBox box = null;
        // This check is needed because a Dictionary lookup throws on a null key.
        if (equipType != null)
        {
            m_data.TryGetValue(equipType, out box);
        }
        return box;
    }
}
