/*
 * Groups the formula rows into a two-level map: formula id first, then level. The map is built row
 * by row as the config is read. GetConfig walks both levels, and OnUnload drops every formula at
 * once.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Enhancement formulas by formula id and level (Exported/formula_cfg.xml); null when either is
/// unknown.
/// </summary>
public class FormulaCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, Dictionary<int, FormulaCfg>> m_data = new Dictionary<int, Dictionary<int, FormulaCfg>>();

    protected override void OnLoad()
    {
        ReadConfig<FormulaCfg>("Exported/formula_cfg.xml", new Action<FormulaCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(FormulaCfg row)
    {
        Dictionary<int, FormulaCfg> levels;
        // The first row of a formula id creates its inner map of levels, and later rows with that
        // id add to it.
        if (!m_data.TryGetValue(row.ID, out levels))
        {
            levels = new Dictionary<int, FormulaCfg>();
            m_data[row.ID] = levels;
        }
        // When two rows share the same id and level, the last one read wins.
        levels[row.Level] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public FormulaCfg GetConfig(int formulaId, int level)
    {
        Dictionary<int, FormulaCfg> levels;
        FormulaCfg cfg = null;
        if (m_data.TryGetValue(formulaId, out levels))
        {
            levels.TryGetValue(level, out cfg);
        }
        return cfg;
    }
}
