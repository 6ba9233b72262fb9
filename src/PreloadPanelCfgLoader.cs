/*
 * Reads the per-scene preload rows from config.bundle into a dictionary keyed by panel name.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The panels preloaded per scene (Exported/preload_panel_cfg.xml), keyed by panel name.
/// </summary>
public class PreloadPanelCfgLoader : ConfigLoaderBase
{
    private Dictionary<string, PreloadPanelCfg> m_data = new Dictionary<string, PreloadPanelCfg>();

    protected override void OnLoad()
    {
        ReadConfig<PreloadPanelCfg>("Exported/preload_panel_cfg.xml", new Action<PreloadPanelCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(PreloadPanelCfg row)
    {
        // A later row with the same Name replaces the earlier one.
        m_data[row.Name] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Returns the live dictionary, which OnUnload empties.
    /// </summary>
    public Dictionary<string, PreloadPanelCfg> GetData()
    {
        return m_data;
    }
}
