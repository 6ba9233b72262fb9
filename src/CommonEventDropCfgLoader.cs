/*
 * Builds event drop lists. Rows are stored by ID, and GetDropItems starts from the drop table
 * result for DropID. It then appends item pairs from DropItem and currency pairs from DropHuoBi,
 * and currency entries are marked by a negated ItemID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonEventDropCfgLoader : ConfigLoaderBase
{
    public Dictionary<int, CommonEventDropCfg> m_configs = new Dictionary<int, CommonEventDropCfg>();

    protected override void OnLoad()
    {
        this.ReadConfig<CommonEventDropCfg>("Exported/common_eventdrop_cfg.xml", new Action<CommonEventDropCfg>(this.ReadRow), "config.bundle");
    }

    private void ReadRow(CommonEventDropCfg cfg)
    {
        // Add throws on a repeated ID, so each ID must appear only once in the table.
        this.m_configs.Add(cfg.ID, cfg);
    }

    protected override void OnUnload()
    {
        this.m_configs.Clear();
    }

    /// <summary>
    /// Returns null only for an unknown commonID; otherwise it returns a list, which may be empty.
    /// </summary>
    public List<DropItem> GetDropItems(int commonID)
    {
        CommonEventDropCfg commonEventDropCfg;
        if (!this.m_configs.TryGetValue(commonID, out commonEventDropCfg))
        {
            return null;
        }

        // DropMainCfgLoader.GetDropItems builds a fresh list on each call, so appending to it here
        // leaves stored data unchanged.
        List<DropItem> list = ConfigManager.Get<DropMainCfgLoader>().GetDropItems(commonEventDropCfg.DropID);
        if (list == null)
        {
            list = new List<DropItem>();
        }
        if (!string.IsNullOrEmpty(commonEventDropCfg.DropItem))
        {
            // The string holds ID,count pairs: "2001,3" adds item 2001 with count 3.
            string[] itemParts = commonEventDropCfg.DropItem.Split(new char[]
            {
                ','
            });
            int i = 0;
            while (i < itemParts.Length)
            {
                list.Add(new DropItem
                {
                    ItemID = GameConvert.IntConvert(itemParts[i++], 0),
                    Count = GameConvert.IntConvert(itemParts[i++], 0)
                });
            }
        }
        if (!string.IsNullOrEmpty(commonEventDropCfg.DropHuoBi))
        {
            string[] currencyParts = commonEventDropCfg.DropHuoBi.Split(new char[]
            {
                ','
            });
            int j = 0;
            while (j < currencyParts.Length)
            {
                // Currency IDs are negated, so "5,100" adds ItemID -5 with Count 100.
                list.Add(new DropItem
                {
                    ItemID = -GameConvert.IntConvert(currencyParts[j++], 0),
                    Count = GameConvert.IntConvert(currencyParts[j++], 0)
                });
            }

        }
        return list;
    }
}
