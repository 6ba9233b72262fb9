/*
 * Maps each row's string ID to its EventID string. GetConfig takes that ID (named panelName) and
 * returns the event ID, or null when the ID is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonEventShowLoader : ConfigLoaderBase
{
    private Dictionary<string, string> m_datas = new Dictionary<string, string>();

    protected override void OnLoad()
    {
        this.ReadConfig<CommonEventShowData>("Exported/common_eventshow_cfg.xml", new Action<CommonEventShowData>(this.OnReadRow), "config.bundle");
    }

    private void OnReadRow(CommonEventShowData data)
    {
        // Add throws on a repeated ID, so IDs must be unique in the table.
        this.m_datas.Add(data.ID, data.EventID);
    }

    protected override void OnUnload()
    {
        this.m_datas.Clear();
    }

    public string GetConfig(string panelName)
    {
        string result;
        this.m_datas.TryGetValue(panelName, out result);
        return result;
    }
}
