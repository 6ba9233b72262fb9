/*
 * Stores level rows grouped by UpLevelID and keyed by Level. GetConfig resolves a requested level
 * to the row of the nearest configured level at or above it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonGrowthLevelCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, Dictionary<int, CommonGrowthLevelCfg>> m_data = new Dictionary<int, Dictionary<int, CommonGrowthLevelCfg>>();

    protected override void OnLoad()
    {
        this.ReadConfig<CommonGrowthLevelCfg>("Exported/common_growth_level_cfg.xml", new Action<CommonGrowthLevelCfg>(this.OnReadRow), "config.bundle");
    }

    protected override void OnUnload()
    {
        this.m_data.Clear();
    }

    private void OnReadRow(CommonGrowthLevelCfg data)
    {
        Dictionary<int, CommonGrowthLevelCfg> dictionary = new Dictionary<int, CommonGrowthLevelCfg>();
        if (this.m_data.ContainsKey(data.UpLevelID))
        {
            dictionary = this.m_data[data.UpLevelID];
            // Add throws if the same UpLevelID lists one Level twice.
            dictionary.Add(data.Level, data);
        }
        else
        {
            dictionary.Add(data.Level, data);
            this.m_data.Add(data.UpLevelID, dictionary);
        }
    }

    /// <summary>
    /// Example: with rows at levels 10, 20 and 30, a request for level 15 gives the 20 row and
    /// level 20 gives the 20 row. Level 35 gives null, and an unknown key also gives null.
    /// </summary>
    public CommonGrowthLevelCfg GetConfig(int key, int level)
    {
        Dictionary<int, CommonGrowthLevelCfg> dictionary = new Dictionary<int, CommonGrowthLevelCfg>();
        CommonGrowthLevelCfg commonGrowthLevelCfg = null;
        if (this.m_data.ContainsKey(key))
        {
            dictionary = this.m_data[key];
            List<int> list = new List<int>(dictionary.Keys);
            for (int i = 0; i < list.Count; i++)
            {
                int rowLevel = list[i];
                // Only keys at or above the request qualify, and among those the smaller key wins.
                // Each key equals its row's Level, so comparing against commonGrowthLevelCfg.Level
                // is a comparison of keys.
                if (level <= rowLevel)
                {
                    if (commonGrowthLevelCfg == null)
                    {
                        commonGrowthLevelCfg = dictionary[rowLevel];
                    }
                    else if (rowLevel < commonGrowthLevelCfg.Level)
                    {
                        commonGrowthLevelCfg = dictionary[rowLevel];
                    }
                }
            }
        }
        return commonGrowthLevelCfg;
    }

    public IEnumerable<int> GetKeys()
    {
        return this.m_data.Keys;
    }
}
