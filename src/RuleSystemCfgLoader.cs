/*
 * Loads rule_system_cfg.xml rows (Domain, Key, Value) into a table keyed by ID; for a duplicate
 * ID, the last row read is kept.
 */
using System.Collections.Generic;

public class RuleSystemCfg
{
	public int ID;
    public string Domain;
    public string Key;
    public string Value;
}
public class RuleSystemCfgLoader : ConfigLoaderBase
{
    private Dictionary<int, RuleSystemCfg> data = new Dictionary<int, RuleSystemCfg>();
    protected override void OnLoad()
    {
        if(!ReadConfig<RuleSystemCfg>("Exported/rule_system_cfg.xml",OnReadRow))
        {
            return;
        }
	}

    private void OnReadRow(RuleSystemCfg cfg)
    {
        data[cfg.ID] = cfg;
    }

    protected override void OnUnload()
    {
        data.Clear();
    }

    public RuleSystemCfg GetValueByID(int id)
    {
        RuleSystemCfg cfg = null;
        // cfg stays null on a miss, so callers get null for an unknown ID.
        if (!data.TryGetValue(id, out cfg))
        {
        }
        return cfg;
    }
}
