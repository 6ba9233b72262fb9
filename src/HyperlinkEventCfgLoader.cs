/*
 * OnLoad fills the table with hyperlink event rows from hyperlink_event_cfg.xml in config.bundle,
 * and OnUnload empties it. A later row with the same ID replaces the earlier one, and GetValue
 * reads the table without changing it.
 */
using System.Collections.Generic;

/// <summary>
/// Hyperlink events keyed by ID.
/// </summary>
public class HyperlinkEventCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, HyperlinkEventCfg> m_data = new Dictionary<int, HyperlinkEventCfg>();

    protected override void OnLoad()
    {
        ReadConfig<HyperlinkEventCfg>("Exported/hyperlink_event_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(HyperlinkEventCfg row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an unknown ID.
    /// </summary>
    public HyperlinkEventCfg GetValue(int id)
    {
        HyperlinkEventCfg data;
        m_data.TryGetValue(id, out data);
        return data;
    }
}
