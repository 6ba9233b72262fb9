using System.Collections.Generic;

/// <summary>
/// Battle-royale item skills keyed by item ID.
/// </summary>
public class PubgItemSkillCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, PubgItemSkillCfg> m_data = new Dictionary<int, PubgItemSkillCfg>();

    protected override void OnLoad()
    {
        ReadConfig<PubgItemSkillCfg>("Exported/pubg_item_skill_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(PubgItemSkillCfg row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an item without a skill.
    /// </summary>
    public PubgItemSkillCfg GetValue(int id)
    {
        PubgItemSkillCfg data;
        m_data.TryGetValue(id, out data);
        return data;
    }
}
