/*
 * Groups drop list rows by list ID and turns a list's rows into DropItem entries.
 * DropMainCfgLoader calls GetDropItems for each ListID of a drop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DropListCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, List<DropListCfg>> m_cfgs = new Dictionary<int, List<DropListCfg>>();

    protected override void OnLoad()
    {
        this.ReadConfig<DropListCfg>("Exported/drop_list_cfg.xml", new Action<DropListCfg>(this.OnReadRow), "config.bundle");
    }

    private void OnReadRow(DropListCfg data)
    {
        List<DropListCfg> list;
        if (!this.m_cfgs.TryGetValue(data.ID, out list))
        {
            list = new List<DropListCfg>();
            this.m_cfgs.Add(data.ID, list);
        }
        // Rows that share an ID accumulate in file order rather than replacing each other.
        list.Add(data);
    }

    protected override void OnUnload()
    {
        this.m_cfgs.Clear();
    }

    public List<DropListCfg> GetConfig(int listID)
    {
        List<DropListCfg> result;
        this.m_cfgs.TryGetValue(listID, out result);
        return result;
    }

    /// <summary>
    /// Returns null only for an unknown listID. Otherwise it returns a new list built on each call,
    /// so callers may append to it.
    /// </summary>
    public List<DropItem> GetDropItems(int listID)
    {
        List<DropListCfg> config = this.GetConfig(listID);
        if (config == null)
        {
            return null;
        }
        List<DropItem> list = new List<DropItem>();
        // Items from all rows of the list are appended in row order, and each row's string is read
        // two entries at a time.
        for (int i = 0; i < config.Count; i++)
        {
            DropListCfg dropListCfg = config[i];
            string drop = dropListCfg.Drop;
            // Drop holds ID,count pairs; an ID without a count is left out. For example,
            // "3001,2,3002,1" gives item 3001 x2 and item 3002 x1.
            string[] array = drop.Split(new char[]
            {
                ','
            });
            int j = 0;
            while (j + 1 < array.Length)
            {
                list.Add(new DropItem
                {
                    ItemID = GameConvert.IntConvert(array[j++], 0),
                    Count = GameConvert.IntConvert(array[j++], 0)
                });
            }

        }
        return list;
    }
}
