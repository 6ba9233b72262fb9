/*
 * Loads quiz rule rows from config.bundle into a dictionary keyed by quiz type, which GetConfig
 * looks up.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Quiz rules by quiz type (Exported/question_rule_cfg.xml); null for an unknown type.
/// </summary>
public class QuestionRuleCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, QuestionRuleCfg> m_data = new Dictionary<int, QuestionRuleCfg>();

    protected override void OnLoad()
    {
        ReadConfig<QuestionRuleCfg>("Exported/question_rule_cfg.xml", new Action<QuestionRuleCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(QuestionRuleCfg row)
    {
        // A repeated quiz type keeps the last row read.
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public QuestionRuleCfg GetConfig(int type)
    {
        QuestionRuleCfg cfg = null;
        // TryGetValue leaves cfg null when the type is not in the dictionary, so an unknown type
        // returns null.
        m_data.TryGetValue(type, out cfg);
        return cfg;
    }
}
