/*
 * Holds one growth property row per ID from the exported table. GetConfig returns the row or null,
 * and GetKeys exposes the live key collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonGrowthPropCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, CommonGrowthPropCfg> m_data = new Dictionary<int, CommonGrowthPropCfg>();

    protected override void OnLoad()
    {
        this.ReadConfig<CommonGrowthPropCfg>("Exported/common_growth_pop_cfg.xml", new Action<CommonGrowthPropCfg>(this.OnReadRow), "config.bundle");
    }

    protected override void OnUnload()
    {
        this.m_data.Clear();
    }

    private void OnReadRow(CommonGrowthPropCfg data)
    {
        // Add throws on a repeated ID, so IDs must be unique in the table.
        this.m_data.Add(data.ID, data);
    }

    public CommonGrowthPropCfg GetConfig(int key)
    {
        CommonGrowthPropCfg result;
        this.m_data.TryGetValue(key, out result);
        return result;
    }

    public IEnumerable<int> GetKeys()
    {
        return this.m_data.Keys;
    }
}
