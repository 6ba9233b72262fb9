/*
 * Collects talk lines into one queue per dialog ID, in table order, and GetConfig hands out a copy
 * of that queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogLoader : ConfigLoaderBase
{
    /// <summary>
    /// Created lazily when the first row arrives, so it stays null if the table yields no rows.
    /// OnUnload and GetConfig both check for that case.
    /// </summary>
    private Dictionary<int, Queue<Dialog>> m_dialogDic;

    protected override void OnLoad()
    {
        if (!this.ReadConfig<Dialog>("Exported/event_talk_cfg.xml", new Action<Dialog>(this.OnReadRow), "config.bundle"))
        {
            return;
        }
    }

    private void OnReadRow(Dialog data)
    {
        if (this.m_dialogDic == null)
        {
            this.m_dialogDic = new Dictionary<int, Queue<Dialog>>();
        }
        Queue<Dialog> queue;
        if (!this.m_dialogDic.TryGetValue(data.ID, out queue))
        {
            queue = new Queue<Dialog>();
            this.m_dialogDic.Add(data.ID, queue);
        }
        queue.Enqueue(data);
    }

    protected override void OnUnload()
    {
        if (this.m_dialogDic != null)
        {
            this.m_dialogDic.Clear();
        }
    }

    public Queue<Dialog> GetConfig(int key)
    {
        if (this.m_dialogDic == null)
        {
            return null;
        }
        Queue<Dialog> queue;
        if (!this.m_dialogDic.TryGetValue(key, out queue))
        {
            return null;
        }
        // The copy lets callers dequeue lines without emptying the stored queue for later calls.
        return new Queue<Dialog>(queue);
    }
}
