using System.Collections.Generic;

/// <summary>
/// Resource drop rows keyed by item ID.
/// </summary>
public class PubgDropMainLoader : ConfigLoaderBase
{
    private Dictionary<int, pubg_drop_main> m_data = new Dictionary<int, pubg_drop_main>();

    protected override void OnLoad()
    {
        ReadConfig<pubg_drop_main>("Exported/pubg_drop_main.xml", OnReadRow);
    }

    private void OnReadRow(pubg_drop_main cfg)
    {
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an unknown item ID.
    /// </summary>
    public pubg_drop_main GetValue(int itemID)
    {
        pubg_drop_main cfg;
        m_data.TryGetValue(itemID, out cfg);
        return cfg;
    }
}
