using System.Collections.Generic;

/// <summary>
/// Skill rows keyed by skill ID.
/// </summary>
public class SkillMainCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, SkillMainCfg> m_data = new Dictionary<int, SkillMainCfg>();

    protected override void OnLoad()
    {
        ReadConfig<SkillMainCfg>("Exported/skill_main_cfg.xml", OnReadRow, "config.bundle");
    }

    private void OnReadRow(SkillMainCfg row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Null for an unknown skill.
    /// </summary>
    public SkillMainCfg GetValue(int id)
    {
        SkillMainCfg data;
        m_data.TryGetValue(id, out data);
        return data;
    }

    public IEnumerable<int> GetKeys()
    {
        return m_data.Keys;
    }

    /// <summary>
    /// Skills of style 6 are cast without a target; an unknown skill needs none either.
    /// </summary>
    public bool NeedTarget(int id)
    {
        SkillMainCfg data = GetValue(id);
        return data != null && data.SkillStyle != 6;
    }
}
