using System.Collections.Generic;

/// <summary>
/// Soul rows keyed by config ID.
/// </summary>
public class SoulMainCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, SoulMainCfg> m_data = new Dictionary<int, SoulMainCfg>();

    protected override void OnLoad()
    {
        ReadConfig<SoulMainCfg>("Exported/soul_main_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(SoulMainCfg row)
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
    public SoulMainCfg GetConfig(int id)
    {
        SoulMainCfg data;
        m_data.TryGetValue(id, out data);
        return data;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }
}
