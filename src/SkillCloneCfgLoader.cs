using System.Collections.Generic;

/// <summary>
/// Instance skill rows keyed by the event (rule) ID.
/// </summary>
public class SkillCloneCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, SkillCloneCfg> m_data = new Dictionary<int, SkillCloneCfg>();

    protected override void OnLoad()
    {
        ReadConfig<SkillCloneCfg>("Exported/skill_clone_cfg.xml", OnReadRow);
    }

    private void OnReadRow(SkillCloneCfg cfg)
    {
        m_data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an unknown event ID.
    /// </summary>
    public SkillCloneCfg GetConfig(int eventID)
    {
        SkillCloneCfg cfg;
        m_data.TryGetValue(eventID, out cfg);
        return cfg;
    }
}
