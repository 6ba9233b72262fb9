using System;
using System.Collections.Generic;

/// <summary>
/// The choosable languages (Exported/language_cfg.xml), keyed by ID 1..N.
/// </summary>
public class LanguageCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, LanguageCfg> m_data = new Dictionary<int, LanguageCfg>();

    protected override void OnLoad()
    {
        ReadConfig<LanguageCfg>("Exported/language_cfg.xml", new Action<LanguageCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(LanguageCfg row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>Every language by ID (the caller must not change it).</summary>
    public Dictionary<int, LanguageCfg> GetConfigCount()
    {
        return m_data;
    }
}
