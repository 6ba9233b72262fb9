/*
 * Keeps one emotion row per ID and offers either a single lookup by ID or a list of every row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EmotionCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, EmotionCfg> m_data = new Dictionary<int, EmotionCfg>();

    protected override void OnLoad()
    {
        if (!this.ReadConfig<EmotionCfg>("Exported/emotion_cfg.xml", new Action<EmotionCfg>(this.OnReadRow), "config.bundle"))
        {
            return;
        }
    }

    protected override void OnUnload()
    {
        this.m_data.Clear();
    }

    private void OnReadRow(EmotionCfg row)
    {
        // This uses indexer assignment, so a repeated ID keeps the last row read.
        this.m_data[row.ID] = row;
    }

    public EmotionCfg GetConfig(int id)
    {
        EmotionCfg result;
        this.m_data.TryGetValue(id, out result);
        return result;
    }

    /// <summary>
    /// Builds a new list of all stored rows on each call, in the dictionary's enumeration order.
    /// Callers can change the list without affecting the stored map.
    /// </summary>
    public List<EmotionCfg> GetCreateFaceCfgList()
    {
        List<EmotionCfg> list = new List<EmotionCfg>();
        Dictionary<int, EmotionCfg>.Enumerator enumerator = this.m_data.GetEnumerator();
        while (enumerator.MoveNext())
        {
            list.Add(enumerator.Current.Value);
        }
        return list;
    }
}
