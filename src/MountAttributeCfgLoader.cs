using System.Collections.Generic;

/// <summary>
/// Mount rows keyed by ID. A repeated ID keeps the last row read.
/// </summary>
public class MountAttributeCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, MountAttributeCfg> m_data = new Dictionary<int, MountAttributeCfg>();

    protected override void OnLoad()
    {
        ReadConfig<MountAttributeCfg>("Exported/mount_attribute_cfg.xml", OnReadRow);
    }

    private void OnReadRow(MountAttributeCfg cfg)
    {
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an unknown ID.
    /// </summary>
    public MountAttributeCfg GetConfig(int id)
    {
        MountAttributeCfg cfg;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }
}
