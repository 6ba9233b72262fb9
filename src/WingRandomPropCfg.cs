/*
 * Loads wing random property rows into a dictionary keyed by ID, where a later duplicate ID
 * replaces the earlier row, and returns the row for an ID or null when none was loaded.
 */
using System.Collections.Generic;
/// <summary>
/// 羽翼配置
/// </summary>
public class WingRandomPropCfg
{
	public int ID;
    public int AddProp0;
    public string AddProp1;
    public string AddProp2;
} 

public class WingRandomPropCfgLoader : ConfigLoaderBase
{ 
	private Dictionary<int, WingRandomPropCfg> m_data = new Dictionary<int, WingRandomPropCfg>();
	protected override void OnLoad()
	{
        if (!ReadConfig<WingRandomPropCfg>("Exported/wing_random_prop_cfg.xml", OnReadRow, "config.bundle")) return;
	}


    protected override void OnUnload()
	{
		m_data.Clear();
	}
	void OnReadRow(WingRandomPropCfg row)
	{
		m_data[row.ID] = row;
	}

    public WingRandomPropCfg GetConfig(int id)
    {
        WingRandomPropCfg cfg = null;
        m_data.TryGetValue(id, out cfg);
        return cfg;
    }
}
