/*
 * Loads model rows into an ID lookup and also sorts them by NPCType into three lists: 1 into
 * m_beautyList, 2 into m_petList and 3 into m_wingList. Rows of any other type are reachable only
 * through GetConfig and GetKeys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonModelCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, CommonModelCfg> m_data = new Dictionary<int, CommonModelCfg>();

    private List<CommonModelCfg> m_beautyList = new List<CommonModelCfg>();

    private List<CommonModelCfg> m_petList = new List<CommonModelCfg>();

    private List<CommonModelCfg> m_wingList = new List<CommonModelCfg>();

    protected override void OnLoad()
    {
        this.ReadConfig<CommonModelCfg>("Exported/common_mode_cfg.xml", new Action<CommonModelCfg>(this.OnReadRow), "config.bundle");
    }

    protected override void OnUnload()
    {
        this.m_data.Clear();
        this.m_beautyList.Clear();
        this.m_petList.Clear();
        this.m_wingList.Clear();
    }

    private void OnReadRow(CommonModelCfg data)
    {
        // Add throws on a repeated ID, and it runs before the row is placed in any type list.
        this.m_data.Add(data.ID, data);
        if (data.NPCType == 1)
        {
            this.m_beautyList.Add(data);
        }
        else if (data.NPCType == 2)
        {
            this.m_petList.Add(data);
        }
        else if (data.NPCType == 3)
        {
            this.m_wingList.Add(data);
        }
    }

    public CommonModelCfg GetConfig(int key)
    {
        CommonModelCfg result;
        this.m_data.TryGetValue(key, out result);
        return result;
    }

    /// <summary>
    /// The three list getters return the stored lists, not copies. Changes made by callers alter
    /// the loader's data until OnUnload clears it.
    /// </summary>
    public List<CommonModelCfg> GetBeauty()
    {
        return this.m_beautyList;
    }

    public List<CommonModelCfg> GetPet()
    {
        return this.m_petList;
    }

    public List<CommonModelCfg> GetWing()
    {
        return this.m_wingList;
    }

    public IEnumerable<int> GetKeys()
    {
        return this.m_data.Keys;
    }
}
