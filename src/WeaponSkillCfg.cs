/*
 * Maps weapons to skill strings in two steps. The equipment config gives a weapon's skill ID or
 * reload skill ID, and that ID keys a row loaded from the weapon skill table. A missing weapon or
 * skill row gives an empty string from the string getters and null from the row getters.
 */
using System.Collections.Generic;

public class WeaponSkillCfg
{
    public int ID;
    public string Skill;
    public string SkillIcon;
}
public class WeaponSkillLoader : ConfigLoaderBase
{
    private Dictionary<int, WeaponSkillCfg> m_data = new Dictionary<int, WeaponSkillCfg>();
    protected override void OnLoad()
    {
        if (!ReadConfig<WeaponSkillCfg>("Exported/weapon_skill_cfg.xml",OnReadRow, "config.bundle")) return;
    }
    void OnReadRow(WeaponSkillCfg row)
    {
        // A later row with the same ID replaces the earlier one.
        m_data[row.ID] = row;
    }
    protected override void OnUnload()
    {
        m_data.Clear();
    }
    public string GetWeaponSkills(int weaponID)
    {
        EquipMainCfg cfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(weaponID);
        if(cfg == null){
            return string.Empty;
        }
        int id = cfg.SkillID;
        if (m_data.ContainsKey(id))
        {
            return m_data[id].Skill;
        }
        return string.Empty;
    }
    public string GetWeaponReloadSkillID(int weaponID)
    {
        EquipMainCfg cfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(weaponID);
        if(cfg == null){
            return string.Empty;
        }
        int id = cfg.ReloadSkillID;
        if(m_data.ContainsKey(id)){
            return m_data[id].Skill;
        }
        return string.Empty;
    }
    /// <summary>
    /// Splits the weapon's comma-separated skill string into IDs, e.g. "11,12" gives [11, 12], and
    /// gives an empty list when there is no skill string. int.Parse throws on any non-numeric
    /// entry, including the empty entry in "11,,12".
    /// </summary>
    public List<int> GetWeaponSkillList(int weaponID)
    {
        List<int> skillIdLst = new List<int>();
        string skillStr = GetWeaponSkills(weaponID);
        if(!string.IsNullOrEmpty(skillStr)){
            string[] skillArray = skillStr.Split(',');
            for(int i = 0; i < skillArray.Length; i++){
                skillIdLst.Add(int.Parse(skillArray[i]));
            }
        }
        return skillIdLst;
    }
    /// <summary>
    /// Does the same lookup as GetWeaponSkills but returns the whole row, including SkillIcon, or
    /// null.
    /// </summary>
    public WeaponSkillCfg GetValue(int weaponId)
    {
        WeaponSkillCfg cfg = null;
        EquipMainCfg weaponCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(weaponId);
        if (weaponCfg == null)
        {
            return cfg;
        }
        int skillId = weaponCfg.SkillID;
        m_data.TryGetValue(skillId, out cfg);
        return cfg;
    }
    /// <summary>
    /// Does the same lookup as GetWeaponReloadSkillID but returns the whole row, or null.
    /// </summary>
    public WeaponSkillCfg GetReloadValue(int weaponId)
    {
        WeaponSkillCfg cfg = null;
        EquipMainCfg weaponCfg = ConfigManager.Get<EquipMainCfgLoader>().GetValue(weaponId);
        if (weaponCfg == null)
        {
            return cfg;
        }
        int skillId = weaponCfg.ReloadSkillID;
        m_data.TryGetValue(skillId, out cfg);
        return cfg;
    }
}
