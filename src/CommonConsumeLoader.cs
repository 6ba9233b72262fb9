/*
 * Builds a map from consume ID to ConsumeInfo. For each row of the exported XML table,
 * ConsumeHelper parses the Capital and Item strings into the entry. GetConfig looks the entry up
 * and returns null for an unknown ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonConsumeLoader : ConfigLoaderBase
{
    private Dictionary<int, ConsumeInfo> m_cfgs = new Dictionary<int, ConsumeInfo>();

    protected override void OnLoad()
    {
        this.ReadConfig<CommonConsume>("Exported/common_consume.xml", new Action<CommonConsume>(this.OnReadRow), "config.bundle");
    }

    private void OnReadRow(CommonConsume data)
    {
        ConsumeInfo item = new ConsumeInfo();
        ConsumeHelper.Parse_capital_str(data.Capital, out item.capitals);
        ConsumeHelper.Parse_item_str(data.Item, out item.items);
        // This uses indexer assignment, so a later row with the same ID replaces the earlier one
        // instead of throwing.
        this.m_cfgs[data.ID] = item;
    }

    protected override void OnUnload()
    {
        this.m_cfgs.Clear();
    }

    public ConsumeInfo GetConfig(int ID)
    {
        ConsumeInfo result;
        if (!this.m_cfgs.TryGetValue(ID, out result))
        {
            return null;
        }

        return result;
    }
}
