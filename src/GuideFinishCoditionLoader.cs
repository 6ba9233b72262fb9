using System;
using System.Collections.Generic;

/// <summary>
/// The guide steps' finishing conditions by GuideID (Exported/guide_finish_condition_cfg.xml).
/// </summary>
public class GuideFinishCoditionLoader : ConfigLoaderBase
{
    private Dictionary<int, ConditionCfg> m_data = new Dictionary<int, ConditionCfg>();

    protected override void OnLoad()
    {
        ReadConfig<ConditionCfg>("Exported/guide_finish_condition_cfg.xml", new Action<ConditionCfg>(OnReadRow), "config.bundle");
    }

    private void OnReadRow(ConditionCfg row)
    {
        m_data[row.ID] = row;
    }

    protected override void OnUnload()
    {
        m_data.Clear();
    }

    /// <summary>Null when the guide step has no condition.</summary>
    public ConditionCfg GetConditionCfgByKey(int guideId)
    {
        ConditionCfg cfg;
        return m_data.TryGetValue(guideId, out cfg) ? cfg : null;
    }
}
