using System;
using System.Collections.Generic;

/// <summary>
/// The idle-play push rows (Exported/offline_push_cfg.xml), held by ID from 1: slot 0 stays empty,
/// so GetActivityCfgCount is one more than the highest ID and a missing ID gives null.
/// </summary>
public class OfflinePushCfgLoader : ConfigLoaderBase
{
    private List<OfflineCfg> m_data = new List<OfflineCfg>();

    protected override void OnLoad()
    {
        m_data.Add(null);
        ReadConfig<OfflineCfg>("Exported/offline_push_cfg.xml", new Action<OfflineCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(OfflineCfg row)
    {
        if (row.ID <= 0)
        {
            return;
        }
        while (m_data.Count <= row.ID)
        {
            m_data.Add(null);
        }
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public int GetActivityCfgCount()
    {
        return m_data.Count;
    }

    public OfflineCfg GetActivityCfgByKey(int key)
    {
        return key >= 0 && key < m_data.Count ? m_data[key] : null;
    }
}
