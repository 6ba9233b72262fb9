/*
 * Loads role_skill_ui_cfg.xml rows that tag skill IDs with a profession and a skill type. GetSkill
 * resolves the matching IDs to full skill records through SkillMainCfgLoader.
 */
using System.Collections.Generic;
/// <summary>
/// 对应role_skill_ui_cfg.xml
/// </summary>
public class RoleSkillUiCfg
{
    public int ID;
    public int Prof;
    public int SkillType;
}
public class RoleSkillUiCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, RoleSkillUiCfg> m_data = new Dictionary<int, RoleSkillUiCfg>();
    protected override void OnLoad()
    {
        if (!ReadConfig<RoleSkillUiCfg>("Exported/role_skill_ui_cfg.xml", OnReadRow))
        {
            return;
        }
    }

    private void OnReadRow(RoleSkillUiCfg row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }
    /// <summary>
    /// 返回所有主动技能列表
    /// </summary>
    /// <returns></returns>
    public IEnumerable<int> GetKeys()
    {
        // Returns the live key view of the table, not a copy.
        return m_data.Keys;
    }
    /// <summary>
    /// 根据职业和技能类型
    /// </summary>
    /// <param name="prof"></param>
    /// <param name="skillType"></param>
    /// <returns></returns>
    public List<SkillMainCfg> GetSkill(int prof,int skillType)
    {
        SkillMainCfgLoader skillLoader = ConfigManager.Get<SkillMainCfgLoader>();
        List<SkillMainCfg> data = new List<SkillMainCfg>();
        // The keys are copied so the loop indexes a stable list; the order of the result follows
        // this enumeration.
        List<int> keyList = new List<int>(m_data.Keys);
        for(int i=0; i<keyList.Count;i++)
        {
            RoleSkillUiCfg cfg = m_data[keyList[i]];
            if (skillType != cfg.SkillType) {continue;}
            // Prof 0 marks a skill shared by every profession; any other value must equal prof.
            if (cfg.Prof != 0 && cfg.Prof != prof){continue;}

            // The row ID doubles as the SkillMainCfg ID. IDs that have no skill record are skipped
            // without any message.
            SkillMainCfg skillCfg = skillLoader.GetValue(cfg.ID);
            if(skillCfg == null)
            {
                continue;
            }
            data.Add(skillCfg);
        }
        return data;
    }
}
