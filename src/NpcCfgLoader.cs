using System.Collections.Generic;

/// <summary>
/// NPC rows keyed by config ID.
/// </summary>
public class NpcCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, NpcCfg> m_data = new Dictionary<int, NpcCfg>();

    protected override void OnLoad()
    {
        ReadConfig<NpcCfg>("Exported/npc_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(NpcCfg row)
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
    public NpcCfg GetConfig(int id)
    {
        NpcCfg data;
        m_data.TryGetValue(id, out data);
        return data;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }
}
