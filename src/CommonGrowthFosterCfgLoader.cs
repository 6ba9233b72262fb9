/*
 * Indexes foster rows in two levels, first by ID and then by JieNum. This lets GetConfig fetch the
 * single row for an ID at a given JieNum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonGrowthFosterCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, Dictionary<int, CommonGrowthFosterCfg>> m_data = new Dictionary<int, Dictionary<int, CommonGrowthFosterCfg>>();

    protected override void OnLoad()
    {
        this.ReadConfig<CommonGrowthFosterCfg>("Exported/common_growth_foster_cfg.xml", new Action<CommonGrowthFosterCfg>(this.OnReadRow), "config.bundle");
    }

    protected override void OnUnload()
    {
        this.m_data.Clear();
    }

    private void OnReadRow(CommonGrowthFosterCfg data)
    {
        Dictionary<int, CommonGrowthFosterCfg> dictionary;
        if (this.m_data.TryGetValue(data.ID, out dictionary))
        {
            // Add throws if this ID already has a row with the same JieNum, so each ID and JieNum
            // pair must be unique.
            dictionary.Add(data.JieNum, data);
        }
        else
        {
            dictionary = new Dictionary<int, CommonGrowthFosterCfg>();
            dictionary.Add(data.JieNum, data);
            this.m_data.Add(data.ID, dictionary);
        }
    }

    /// <summary>
    /// Never returns null. A missing ID or JieNum yields a new CommonGrowthFosterCfg with
    /// all-default fields, so callers cannot test for null to detect a missing row.
    /// </summary>
    public CommonGrowthFosterCfg GetConfig(int id, int JieNum)
    {
        CommonGrowthFosterCfg commonGrowthFosterCfg = new CommonGrowthFosterCfg();
        if (this.m_data.ContainsKey(id))
        {
            Dictionary<int, CommonGrowthFosterCfg> dictionary = this.m_data[id];
            if (dictionary.ContainsKey(JieNum))
            {
                commonGrowthFosterCfg = dictionary[JieNum];
            }
        }
        return commonGrowthFosterCfg;
    }
}
