/*
 * Resolves a drop ID to its drop lists. Each row of a drop names a ListID, and GetDropList and
 * GetDropItems walk those rows in order, merging the matching DropListCfgLoader results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DropMainCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, List<DropMainCfg>> m_cfgs = new Dictionary<int, List<DropMainCfg>>();

    protected override void OnLoad()
    {
        this.ReadConfig<DropMainCfg>("Exported/drop_main_cfg.xml", new Action<DropMainCfg>(this.OnReadRow), "config.bundle");
    }

    private void OnReadRow(DropMainCfg data)
    {
        List<DropMainCfg> list;
        if (!this.m_cfgs.TryGetValue(data.ID, out list))
        {
            list = new List<DropMainCfg>();
            this.m_cfgs.Add(data.ID, list);
        }
        // A drop ID can have several rows, and each row points at one list.
        list.Add(data);
    }

    protected override void OnUnload()
    {
        this.m_cfgs.Clear();
    }

    public List<DropMainCfg> GetConfig(int dropID)
    {
        List<DropMainCfg> result;
        this.m_cfgs.TryGetValue(dropID, out result);
        return result;
    }

    /// <summary>
    /// Returns null for an unknown dropID. Otherwise it returns a new list holding the raw
    /// DropListCfg rows of all the drop's lists.
    /// </summary>
    public List<DropListCfg> GetDropList(int dropID)
    {
        List<DropMainCfg> config = this.GetConfig(dropID);
        if (config == null)
        {
            return null;
        }

        List<DropListCfg> list = new List<DropListCfg>();
        DropListCfgLoader dropListCfgLoader = ConfigManager.Get<DropListCfgLoader>();
        for (int i = 0; i < config.Count; i++)
        {
            DropMainCfg dropMainCfg = config[i];
            List<DropListCfg> listRows = dropListCfgLoader.GetConfig(dropMainCfg.ListID);
            // A ListID with no rows in the list table is skipped, and the merge continues.
            if (listRows == null)
            {
                continue;
            }
            else
            {
                list.AddRange(listRows);
            }
        }
        return list;
    }

    /// <summary>
    /// Works like GetDropList but merges parsed items. Example: drop 7 has rows pointing to lists 1
    /// and 2, where list 1 gives 3001x2 and list 2 gives 3002x1, so the result is [3001x2, 3002x1].
    /// </summary>
    public List<DropItem> GetDropItems(int dropID)
    {
        List<DropMainCfg> config = this.GetConfig(dropID);
        if (config == null)
        {
            return null;
        }
        List<DropItem> list = new List<DropItem>();
        DropListCfgLoader dropListCfgLoader = ConfigManager.Get<DropListCfgLoader>();
        for (int i = 0; i < config.Count; i++)
        {
            DropMainCfg dropMainCfg = config[i];
            List<DropItem> dropItems = dropListCfgLoader.GetDropItems(dropMainCfg.ListID);
            if (dropItems == null)
            {
                continue;
            }
            else
            {
                list.AddRange(dropItems);
            }
        }
        return list;
    }
}
