using System.Collections.Generic;

/// <summary>
/// Skill action rows keyed by skill ID.
/// </summary>
public class SkillActionCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, SkillActionCfg> m_data = new Dictionary<int, SkillActionCfg>();

    protected override void OnLoad()
    {
        ReadConfig<SkillActionCfg>("Exported/skill_action_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(SkillActionCfg row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for a skill without actions.
    /// </summary>
    public SkillActionCfg GetValue(int id)
    {
        SkillActionCfg data;
        m_data.TryGetValue(id, out data);
        return data;
    }

    /// <summary>
    /// The skill's actions in order, empty ones left out; an empty list for a skill without actions.
    /// </summary>
    public List<string> GetActionList(int id)
    {
        List<string> actions = new List<string>();
        SkillActionCfg data = GetValue(id);
        if (data == null)
        {
            return actions;
        }
        foreach (string action in new string[] { data.Action0, data.Action1, data.Action2, data.Action3, data.Action4 })
        {
            if (!string.IsNullOrEmpty(action))
            {
                actions.Add(action);
            }
        }
        return actions;
    }
}
