/*
 * Indexes upgrade rows by ID and Level, and separately collects, per ID, the rows with a nonzero
 * Skill. GetConfig fetches one level row, and MaxCount counts an ID's distinct levels.
 * GetUnLockSkill returns the collected skill rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonGrowthUpgradeCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, Dictionary<int, CommonGrowthUpgradeCfg>> m_data = new Dictionary<int, Dictionary<int, CommonGrowthUpgradeCfg>>();
    /// <summary>
    /// Holds, per ID, the rows whose Skill is nonzero, in file order. It is filled only with rows
    /// that were also accepted into m_data.
    /// </summary>
    private Dictionary<int, List<CommonGrowthUpgradeCfg>> m_UnLockSkillDic = new Dictionary<int, List<CommonGrowthUpgradeCfg>>();

    protected override void OnLoad()
    {
        this.ReadConfig<CommonGrowthUpgradeCfg>("Exported/common_growth_upgrade_cfg.xml", new Action<CommonGrowthUpgradeCfg>(this.OnReadRow), "config.bundle");
    }

    protected override void OnUnload()
    {
        this.m_data.Clear();
        this.m_UnLockSkillDic.Clear();
    }

    private void OnReadRow(CommonGrowthUpgradeCfg data)
    {
        Dictionary<int, CommonGrowthUpgradeCfg> dictionary;
        if (!this.m_data.TryGetValue(data.ID, out dictionary))
        {
            dictionary = new Dictionary<int, CommonGrowthUpgradeCfg>();
            this.m_data.Add(data.ID, dictionary);
        }
        else if (dictionary.ContainsKey(data.Level))
        {
            // A repeated ID and Level keeps the first row. The duplicate is dropped and never
            // reaches m_UnLockSkillDic.
            return;
        }
		
        dictionary.Add(data.Level, data);
        if (data.Skill == 0)
        {
            return;
        }
		
        List<CommonGrowthUpgradeCfg> list;
        if (this.m_UnLockSkillDic.ContainsKey(data.ID))
        {
            list = this.m_UnLockSkillDic[data.ID];
            list.Add(data);
        }
        else
        {
            list = new List<CommonGrowthUpgradeCfg>();
            list.Add(data);
            this.m_UnLockSkillDic.Add(data.ID, list);
        }
    }

    /// <summary>
    /// Never returns null. A missing ID or level yields a new CommonGrowthUpgradeCfg with
    /// all-default fields.
    /// </summary>
    public CommonGrowthUpgradeCfg GetConfig(int id, int level)
    {
        CommonGrowthUpgradeCfg commonGrowthUpgradeCfg = new CommonGrowthUpgradeCfg();
        if (this.m_data.ContainsKey(id))
        {
            Dictionary<int, CommonGrowthUpgradeCfg> dictionary = this.m_data[id];
            if (dictionary.ContainsKey(level))
            {
                commonGrowthUpgradeCfg = dictionary[level];
            }
        }
        return commonGrowthUpgradeCfg;
    }

    /// <summary>
    /// Counts distinct Level entries rather than returning the highest level: levels 1, 2 and 5
    /// give 3. An unknown ID gives 0.
    /// </summary>
    public int MaxCount(int id)
    {
        int result = 0;
        if (this.m_data.ContainsKey(id))
        {
            Dictionary<int, CommonGrowthUpgradeCfg> dictionary = this.m_data[id];
            result = dictionary.Count;
        }
        return result;
    }

    /// <summary>
    /// Returns the stored list itself, or null when the ID has no skill rows.
    /// </summary>
    public List<CommonGrowthUpgradeCfg> GetUnLockSkill(int id)
    {
        List<CommonGrowthUpgradeCfg> result = null;
        if (this.m_UnLockSkillDic.ContainsKey(id))
        {
            result = this.m_UnLockSkillDic[id];
        }
        return result;
    }
}
