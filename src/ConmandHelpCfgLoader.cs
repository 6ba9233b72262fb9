/*
 * Groups help rows by PanelName, and GetConfig finds the help row for a given button within a
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConmandHelpCfgLoader : ConfigLoaderBase
{
    private Dictionary<string, List<ConmandHelpCfg>> m_data = new Dictionary<string, List<ConmandHelpCfg>>();

    protected override void OnLoad()
    {
        if (!this.ReadConfig<ConmandHelpCfg>("Exported/commond_help_cfg.xml", new Action<ConmandHelpCfg>(this.OnReadRow), "config.bundle"))
        {
            return;
        }
    }

    private void OnReadRow(ConmandHelpCfg row)
    {
        // Rows of the same panel are kept in file order, and that order decides which row
        // GetConfig returns.
        if (this.m_data.ContainsKey(row.PanelName))
        {
            List<ConmandHelpCfg> list = this.m_data[row.PanelName];
            list.Add(row);
        }
        else
        {
            List<ConmandHelpCfg> list = new List<ConmandHelpCfg>();
            list.Add(row);
            this.m_data.Add(row.PanelName, list);
        }
    }

    protected override void OnUnload()
    {
        this.m_data.Clear();
    }

    /// <summary>
    /// Returns the first row in the panel whose ButtonName equals buttonName. With no match, or for
    /// an unknown panel, it returns a new empty ConmandHelpCfg rather than null. A missing entry
    /// therefore shows up as null strings such as HelpText and an ID of 0.
    /// </summary>
    public ConmandHelpCfg GetConfig(string buttonName, string panelName)
    {
        ConmandHelpCfg result = new ConmandHelpCfg();
        if (this.m_data.ContainsKey(panelName))
        {
            List<ConmandHelpCfg> list = this.m_data[panelName];
            for (int i = 0; i < list.Count; i++)
            {
                ConmandHelpCfg conmandHelpCfg = list[i];
                if (conmandHelpCfg.ButtonName == buttonName)
                {
                    result = conmandHelpCfg;
                    break;
                }
            }
        }
        return result;
    }
}
