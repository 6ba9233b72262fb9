using System.Collections.Generic;

/// <summary>
/// Rune rows keyed by config ID.
/// </summary>
public class RuneMainCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, RuneMainCfg> m_data = new Dictionary<int, RuneMainCfg>();

    protected override void OnLoad()
    {
        ReadConfig<RuneMainCfg>("Exported/rune_main_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(RuneMainCfg row)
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
    public RuneMainCfg GetConfig(int id)
    {
        RuneMainCfg data;
        m_data.TryGetValue(id, out data);
        return data;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }
}
