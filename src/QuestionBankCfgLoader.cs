/*
 * Loads quiz questions from config.bundle into a dictionary keyed by question ID, which GetConfig
 * looks up.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Quiz questions by id (Exported/question_bank_cfg.xml); null for an unknown id.
/// </summary>
public class QuestionBankCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, QuestionBankCfg> m_data = new Dictionary<int, QuestionBankCfg>();

    protected override void OnLoad()
    {
        ReadConfig<QuestionBankCfg>("Exported/question_bank_cfg.xml", new Action<QuestionBankCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(QuestionBankCfg row)
    {
        // A repeated ID keeps the last row read.
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    public QuestionBankCfg GetConfig(int id)
    {
        QuestionBankCfg cfg = null;
        // TryGetValue leaves cfg null when the ID is not in the dictionary, so an unknown ID
        // returns null.
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }
}
