/*
 * Groups skill growth rows by ID, keeping rows that share an ID in one list in file order.
 * GetConfig returns that stored list itself, or null for an unknown key. GetKeys exposes the live
 * key collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonGrowthSkillCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, List<CommonGrowthSkillCfg>> m_data = new Dictionary<int, List<CommonGrowthSkillCfg>>();

    protected override void OnLoad()
    {
        this.ReadConfig<CommonGrowthSkillCfg>("Exported/common_growth_skill_cfg.xml", new Action<CommonGrowthSkillCfg>(this.OnReadRow), "config.bundle");
    }

    protected override void OnUnload()
    {
        this.m_data.Clear();
    }

    private void OnReadRow(CommonGrowthSkillCfg data)
    {
        List<CommonGrowthSkillCfg> list;
        // The first row of an ID creates its list, and later rows with that ID append to it.
        if (this.m_data.ContainsKey(data.ID))
        {
            list = this.m_data[data.ID];
            list.Add(data);
        }
        else
        {
            list = new List<CommonGrowthSkillCfg>();
            list.Add(data);
            this.m_data.Add(data.ID, list);
        }
    }

    public List<CommonGrowthSkillCfg> GetConfig(int key)
    {
        List<CommonGrowthSkillCfg> result;
        this.m_data.TryGetValue(key, out result);
        return result;
    }

    public IEnumerable<int> GetKeys()
    {
        return this.m_data.Keys;
    }
}
