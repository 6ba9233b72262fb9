using System;
using System.Collections.Generic;

/// <summary>
/// The activity push rows (Exported/activity_push_cfg.xml), held by ID from 1: slot 0 stays empty,
/// so GetActivityCfgCount is one more than the highest ID and a missing ID gives null.
/// </summary>
public class ActivityPushCfgLoader : ConfigLoaderBase
{
    private List<ActivityPushCfg> m_data = new List<ActivityPushCfg>();

    protected override void OnLoad()
    {
        m_data.Add(null);
        ReadConfig<ActivityPushCfg>("Exported/activity_push_cfg.xml", new Action<ActivityPushCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(ActivityPushCfg row)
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

    public ActivityPushCfg GetActivityCfgByKey(int key)
    {
        return key >= 0 && key < m_data.Count ? m_data[key] : null;
    }
}
